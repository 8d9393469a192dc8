/*
 * Reads a whole text file into content, either on the calling thread through Load or on a pool
 * thread through AsyncLoad. AsyncLoad sets the state to LOADING and runs Load through a delegate's
 * BeginInvoke. Callers poll IsLoadComplete and read content once it returns true.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class TextLoader
{
    public enum LOAD_STATE
    {
        WAIT,
        LOADING,
		COMPLETE,
    }

    public string content { get; private set; }

    private LOAD_STATE state;

    public void Load(string _name)
    {
		FileInfo fileInfo = new FileInfo(_name);
        // Without an encoding argument, the file is decoded as UTF-8.
        using (StreamReader sr = new StreamReader(fileInfo.OpenRead(), Encoding.UTF8))
        {
            content = sr.ReadToEnd();
            state = LOAD_STATE.COMPLETE;
        }
    }
    public void Load(string _name, Encoding _code)
    {
		FileInfo fileInfo = new FileInfo(_name);
        using (StreamReader sr = new StreamReader(fileInfo.OpenRead(), _code))
        {
            content = sr.ReadToEnd();
            state = LOAD_STATE.COMPLETE;
        }
    }


	delegate void AsyncCaller_arg1(string _name);
	delegate void AsyncCaller_arg2(string _name, Encoding _code);

    public void AsyncLoad(string _name)
    {
        state = LOAD_STATE.LOADING;
		AsyncCaller_arg1 func = new AsyncCaller_arg1(Load);
        // No callback or EndInvoke is used, so an exception inside Load leaves the state at
        // LOADING.
        func.BeginInvoke(_name, null, null);
    }
    public void AsyncLoad(string _name, Encoding _code)
    {
        state = LOAD_STATE.LOADING;
		AsyncCaller_arg2 func = new AsyncCaller_arg2(Load);
        func.BeginInvoke(_name, _code, null, null);
    }

    public bool IsLoadComplete()
    {
        return (state == LOAD_STATE.COMPLETE) ? true : false;
    }
}
