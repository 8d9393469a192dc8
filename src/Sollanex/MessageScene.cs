/*
 * A scene wrapper for the message screen that waits until OpenScene to load the Message level,
 * turns off isAutoLoadingDestoryUI_, and hands its lifecycle to MessageSubSceneManager. On an end
 * request it blocks input through eEnablePanel and closes once, and it ends when the manager
 * reports isSceneEnd.
 */
using UnityEngine;

namespace Sollanex
{
    public class MessageScene : SceneBase
    {

        public MessageScene():base()
        {

            isAutoLoadingDestoryUI_ = false;
        }

        public override void Destroy ()
        {
            MessageSubSceneManager.Destroy();
        }
        public override void OpenScene ()
        {
            ApplicationLoadLevelAsync(SceneName.Message, false);
        }
        public override void Init ()
        {
            MessageSubSceneManager.Create();
        }
        public override bool Update ()
        {
            if(isReqEnd_)
            {
                MessageSubSceneManager.eEnablePanel.EventBlock(UIDepth.PANEL.UI+1);
                MessageSubSceneManager.Close();
                // Clearing the flag means the block-and-close step runs on one frame only while
                // the close completes.
                isReqEnd_ = false;
            }

            if(MessageSubSceneManager.isSceneEnd)
            {
                isEnd_ = true;
            }
            MessageSubSceneManager.Update();

            return isEnd;
        }
    }
}
