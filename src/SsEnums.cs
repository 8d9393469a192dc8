/// <summary>
/// Three enums; only the sound key flags combine bitwise.
/// </summary>
[System.Flags]
public enum SsSoundKeyFlags
{
    /// <summary>
    /// Each value is a separate bit.
    /// </summary>
    Note     = 1,
    Volume   = 2,
    UserData = 4,
}

public enum SsSourceObjectType
{
    Anim = 0,
    Root = 1,
    Null = 2,
    Num  = 3,
}

public enum UseUnifiedShaderEnum
{
    Default = 0,
    Yes     = 1,
    No      = 2,
}
