/*
 * String constants for SDK result states: success, fail, cancel, no permission, unsure.
 */
using UnityEngine;

public class SDKResultType
{
    public const string Suc = "success";
    public const string Fail = "fail";
    public const string Cancel = "cancel";
    public const string NoPermission = "nopermission";
    public const string NoSure = "nosure";
}
