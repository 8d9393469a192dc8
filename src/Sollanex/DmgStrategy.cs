namespace Sollanex
{
    // --------------------------------------
    /// <summary>
    /// Strategy that configures a dmg effect.
    /// </summary>
    // --------------------------------------
    public interface DmgStrategy
    {
        /// <summary>
        /// Called with the effect to configure; each implementation decides its own settings.
        /// </summary>
        void SetupDmgEffect( DmgEffect _dmgEffect );
    }
}

// eof
