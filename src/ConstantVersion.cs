public class ConstantVersion
{
    /// <summary>
    /// Channel builds, compared with Constant.s_nQudaoVersion.
    /// </summary>
    public enum EmQuDaoVersion
    {
        HUAWEI = 1,
    }
}
