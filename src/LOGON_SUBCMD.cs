/// <summary>
/// Logon sub-commands by the names GameFrame sends.
/// </summary>
public class LOGON_SUBCMD
{
    public const ushort SUB_GP_LOGON_PHONE_ACCOUNTS = CMD_Plaza.SUB_GP_PHONE_ACCOUNTS_LOGON;
}
