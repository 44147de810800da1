/*
 * A singleton component that survives scene changes loads asset bundles shipped in the application
 * package and sorts their contents into static lookup tables that the rest of the game reads by
 * name. On wake it registers the sprite-name prefixes, compares the package's version list with
 * the one cached locally, clears the bundle cache when they differ, and then reads the manifest to
 * split bundle names into login and game lists. A later call to StartLoadAssets picks one list for
 * the target scene and loads its bundles one at a time, each coroutine starting the next. Every
 * loaded asset is routed by its bundle's name and its own name into the matching table, with
 * duplicate keys logged and skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TellenoMobileClientPlatformAPI;
using RENLADOR;
/// <summary>
/// Only the first instance stays alive; its static tables are shared across scenes and stay filled
/// until the application quits.
/// </summary>
public class AssetsLoadCtr : MonoBehaviour {

    /// <summary>
    /// Prefix for every log line written by this class, so its messages can be filtered.
    /// </summary>
    private const string TAG = "AssetsLoadCtr-> ";
    public static AssetsLoadCtr instance;
    /// <summary>
    /// Set by the first Awake; a second instance checks it and destroys itself.
    /// </summary>
    public static bool s_bExist = false;
    /// <summary>
    /// Backing flags for AssetLoaded: one for the login scene and one for the game scene.
    /// </summary>
    public static bool s_bLoginAssetLoaded = false;
    public static bool s_bGameAssetLoaded = false;
    #region sprite
    #region string
    /// <summary>
    /// Sprite-name prefixes. A sprite named with one of these prefixes goes into the dictionary
    /// paired with it in AddSPRes, stored under the rest of its name. Each prefix ends in an
    /// underscore, so "1_" never matches "101_3".
    /// </summary>
    public const string c_sSPRanking = "1_";
    public const string c_sSPRankingGoldNum = "2_";
    public const string c_sSPRankingLevelNum = "3_";
    public const string c_sSPRankingNum = "4_";

    public const string c_sSPVip = "5_";
    public const string c_sSPVipPao = "6_";
    public const string c_sSPVipPaoName = "7_";
    public const string c_sSPVipPayNum = "8_";
    public const string c_sSPSCDiamondIcon = "11_";
    public const string c_sSPSCGoldIcon = "12_";
    public const string c_sSPPropIcon = "14_";
    public const string c_sSPHeadUIContain = "16_";
    public const string c_sSPPropCountNum = "17_";
    public const string c_sSPRoomName = "18_";
    public const string c_sSPRoomCannonRateNum = "19_";
    public const string c_sSPMailReadState = "20_";
    public const string c_sSPFriendVip = "21_";
    public const string c_sSPTeHuiNum = "22_";
    public const string c_sSPRedPacket = "23_";
    public const string c_sSPRedPacketMsgRMB = "24_";
    public const string c_sSPMeiRiLoginRewardBg = "25_";
    public const string c_sSPRoomIslandName = "26_";
    public const string c_sSPGoldNum = "101_";
    public const string c_sSPSilverNum = "102_";
    public const string c_sSPCannonNum = "103_";
    public const string c_sSPRoomGoldNum = "104_";
    public const string c_sSPColorRingNum = "105_";
    public const string c_sSPBigFishTip = "106_";
    public const string c_sSPMissionGoldNum = "107_";
    public const string c_sSPFishType = "108_";
    public const string c_sSPOnlineRewardTime = "109_";
    public const string c_sSPGameYuLeiIcon = "110_";
    public const string c_sSPGameYuLeiUse1 = "111_";
    public const string c_sSPGameYuLeiUse2 = "112_";
    public const string c_sSPGameYuLeiTimeDown = "113_";
    public const string c_sSPGameVipPlus = "114_";
    public const string c_sSPLevelUp = "115_";
    public const string c_sSPBaoJiNum = "116_";
    public const string c_sSPColorRingFish = "117_";
    public const string c_sSPColorRingGoldNum = "118_";
    public const string c_sSPColorRingSliverNum = "119_";
    public const string c_sSPMuchThrowRate = "120_";
    public const string c_sSPChatEmoticon = "121_";
    public const string c_sSPVipPlusNum = "122_";
    public const string c_sSPMoraGoldNum = "123_";
    public const string c_sSPMora = "124_";
    public const string c_sSPResLoadFish = "200_";
    public const string c_sSPResLoadDot = "201_";
    #endregion

    #region tag
    /// <summary>
    /// Sprite tables filled from bundles and from Resources, keyed by the sprite name with its
    /// prefix removed, e.g. sprite "1_3" is stored under "3".
    /// </summary>
    public static Dictionary<string, Sprite> s_dtyRankingSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRankingLevelNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRankingGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRankingNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipPaoSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipPaoNameSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipPayNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyYueKaLeftDayNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyYueKaLeftHourNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtySCDiamondIconSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtySCGoldIconSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtySCGivingDiamondNumSp = new Dictionary<string, Sprite>();

    /// <summary>
    /// Keyed by the prop id as a string, filled from the Prop text asset by
    /// LoadTextAssetPropFromResources.
    /// </summary>
    public static Dictionary<string, Prop> s_dtyProp = new Dictionary<string, Prop>();
    public static Dictionary<string, Sprite> s_dtyPropIconSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyPropCountNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyBigFishTipSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMissionGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyFishTypeSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyOnlineRewardTimeSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyGameYuLeiIconSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyGameYuLeiUse1Sp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyGameYuLeiUse2Sp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyGameYuLeiTimeDownSp = new Dictionary<string, Sprite>();

    public static Dictionary<string, Sprite> s_dtyRoomNameSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRoomCannonRateNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMailReadStateSp = new Dictionary<string, Sprite>();

    public static Dictionary<string, Sprite> s_dtyFriendVipSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipPlusSp = new Dictionary<string, Sprite>();

    public static Dictionary<string, Sprite> s_dtyResLoadFishSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyResLoadDotSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyTeHuiNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRedPacketSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMeiRiLoginRewardBgSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRedPacketMsgRMBSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyLevelUpSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyBaojiNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyColorRingFishSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyColorRingGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyColorRingSliverNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRoomIslandNameSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMuchThrowRateSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyVipPlusNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMoraGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyMoraSp = new Dictionary<string, Sprite>();
    #endregion

    #endregion

    #region text
    /// <summary>
    /// Loading tips with all spaces removed, one per line of the LoadTips text; both loaders clear
    /// it first, so a later load replaces earlier tips.
    /// </summary>
    public static List<string> s_liLoadTipText = new List<string>();
    /// <summary>
    /// One entry per line of the VipPrivilege text: the part after the first '=', with literal "\n"
    /// turned into real line breaks.
    /// </summary>
    public static List<string> s_liVipPrivilege = new List<string>();
    #endregion
    #region path
    /// <summary>
    /// Filled from "path_" bundles; keys are the trimmed text-asset names.
    /// </summary>
    public static Dictionary<string, List<PathPointItem>> s_dtyPaths = new Dictionary<string, List<PathPointItem>>();//Dictionary<路径名，路径点列表>
    #endregion
    #region audio

    /// <summary>
    /// 声音资源
    /// </summary>
    public static Dictionary<string, AudioClip> s_dtyFishAudios = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Only s_dtyGameAudios is filled in this class, from "gameaudio_" bundles and from the
    /// AudioNoPack folder.
    /// </summary>
    public static Dictionary<string, AudioClip> s_dtyEffAudios = new Dictionary<string, AudioClip>();
    public static Dictionary<string, AudioClip> s_dtyGameAudios = new Dictionary<string, AudioClip>();
    #endregion

    #region prefab
    /// <summary>
    /// Fish prefabs from "prefabfish_" bundles, keyed by trimmed prefab name.
    /// </summary>
    public static Dictionary<string, GameObject> s_dtyFishPrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Lazy caches for GetPrefab and GetUIPrefab, filled the first time a name is found under
    /// Resources.
    /// </summary>
    public static Dictionary<string, GameObject> s_dtyPrefab = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> s_dtyUIPrefab = new Dictionary<string, GameObject>();
    /// <summary>
    /// Single prefabs assigned by SaveGameObject from "prefabother_" bundles when the prefab name
    /// matches exactly; CheckPrefabLost reports any still null.
    /// </summary>
    public static GameObject s_goCoinModels = null;
    public static GameObject s_goFishDialog = null;
    public static GameObject s_goTipGoldNum = null;
    public static GameObject s_goTipSilverNum = null;
    public static GameObject s_goRoomFishList = null;
    public static GameObject s_goBulletNet = null;
    #endregion

    #region texture
    /// <summary>
    /// 背景资源
    /// </summary>
    public static Dictionary<string, Texture> s_dtyBgTextures = new Dictionary<string, Texture>();
    public static Texture2D s_textureIcon = null;
    #endregion

    #region game config

    /// <summary>
    /// Number and head-image sprite tables, also filled through the prefix table in AddSPRes.
    /// </summary>
    public static Dictionary<string, Sprite> s_dtyGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtySilverNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyCannonNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyRoomGoldNumSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyHeadImgSp = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> s_dtyColorRingNum = new Dictionary<string, Sprite>();

    /// <summary>
    /// Keyed by a running counter, so lines from several FishDialog assets follow one another
    /// instead of colliding.
    /// </summary>
    public static Dictionary<int, string> s_dtyFishDialog = new Dictionary<int, string>();
    /// <summary>
    /// Every GameCfg entry that is not a price, VipPlus or BirdName key.
    /// </summary>
    public static Dictionary<string, string> s_dtyGameCfg = new Dictionary<string, string>();
    /// <summary>
    /// Keys keep their full text, e.g. an entry "BirdPrice1=5" is stored as "BirdPrice1" → 5.
    /// </summary>
    public static Dictionary<string, int> s_dtyFishPrice = new Dictionary<string, int>();
    public static Dictionary<string, int> s_dtyBulletPrice = new Dictionary<string, int>();
    /// <summary>
    /// Keyed by the number after "shape_" in the text-asset name.
    /// </summary>
    public static Dictionary<int, Shape> s_dtyShape = new Dictionary<int, Shape>();//key=shape的编号
    /// <summary>
    /// Keys have the "VipPlus" prefix removed, e.g. "VipPlus3=120" is stored as "3" → 120.
    /// </summary>
    public static Dictionary<string, uint> s_dtyVipPlus = new Dictionary<string, uint>();
    /// <summary>
    /// Keys have the "BirdName" prefix removed.
    /// </summary>
    public static Dictionary<string, string> s_dtyFishName = new Dictionary<string, string>();
    #endregion


    #region emoticons
    public static Dictionary<string, Sprite> s_dtyChatEmoticons = new Dictionary<string, Sprite>();
    /// <summary>
    /// Emoticon id → vip value, from "emoticon_vip_" entries in ChatConfig.
    /// </summary>
    public static ArrangeDictionary<int, int> s_dtyChatEmoticonsVip = new ArrangeDictionary<int, int>();
    #endregion

    #region Chat - phrase
    /// <summary>
    /// Phrase id → text and phrase id → vip value, from ChatConfig "phrases_text_" and
    /// "phrases_vip_" entries.
    /// </summary>
    public static ArrangeDictionary<int, string> s_dtyChatPhrases = new ArrangeDictionary<int, string>();
    public static ArrangeDictionary<int, int> s_dtyChatPhrasesVip = new ArrangeDictionary<int, int>();
    #endregion

    /// <summary>
    /// Reset by CheckPrefabLost and set by CheckPrefab when any checked prefab is null.
    /// </summary>
    private bool m_bAssetLost = false;//存储资源丢失标志

    #region 公开属性
    /// <summary>
    /// Reads or writes the login flag when the loading target scene id is 3, and the game flag for
    /// any other id, so the same call site works for both scenes.
    /// </summary>
    public static bool AssetLoaded
    {
        get
        {
            return GameScene.s_iLoadingTargetSceneID == 3 ? s_bLoginAssetLoaded : s_bGameAssetLoaded;
        }
        set
        {
            if (GameScene.s_iLoadingTargetSceneID == 3)
            {
                s_bLoginAssetLoaded = value;
            }
            else
            {
                s_bGameAssetLoaded = value;
            }
        }
    }
    #endregion

    #region unity
    /// <summary>
    /// Runs the setup in a fixed order: the singleton check first, then the cache size, data path
    /// and prefix table, and last the version check. The prefix table must exist before any sprite
    /// is sorted.
    /// </summary>
    private void Awake()
    {
        // The duplicate returns before touching any state, so the surviving instance's paths and
        // counters are left as they are.
        if (s_bExist)
        {
            Destroy(gameObject);
            return;
        }
        // Keeps this object and its coroutines alive through scene loads.
        DontDestroyOnLoad(transform.gameObject);
        s_bExist = true;
        instance = this;

        // 500 MB becomes the disk limit for cached bundles.
        SetMaxCache(m_aMaxCache);
        Debug.Log("---UNITY_ANDROID");
        // The data path points into the assets folder inside the packaged application archive; the
        // version file, the manifest bundle and every bundle are read relative to it.
        m_sDataPath = "jar:file:///" + Application.dataPath + "!/assets/";
        m_sManifestName = "AGameResForAndroid";
        // The source list is still the empty dictionary here, so the count starts at 0 until
        // CheckLoadRes sets it.
        m_iResCount = m_dtySourcesName.Count;
        m_iResLoadedCount = 0;

        AddSPRes();

        // Starts the chain CheckFileList → CheckNeedLoadFile, which fills the login and game
        // bundle lists that StartLoadAssets needs.
        StartCoroutine(CheckFileList());
    }

    private void Start()
    {
    }

    /// <summary>
    /// Closes both sockets, then empties and nulls the shared tables. After this the nulled fields
    /// throw on use, so nothing may read them once quitting has begun.
    /// </summary>
    private void OnApplicationQuit()
    {
        GlobalUnits.Instance().CloseRoomLoginSocket();
        GlobalUnits.Instance().CloseUserLoginSocket();
        s_dtyPaths.Clear();
        s_dtyPaths = null;
        s_dtyFishAudios.Clear();
        s_dtyFishAudios = null;
        s_dtyEffAudios.Clear();
        s_dtyEffAudios = null;
        s_dtyGameAudios.Clear();
        s_dtyGameAudios = null;
        s_dtyFishPrefabs.Clear();
        s_dtyFishPrefabs = null;
        s_dtyBgTextures.Clear();
        s_dtyBgTextures = null;
        s_dtyGameCfg.Clear();
        s_dtyGameCfg = null;
        s_dtyGoldNumSp.Clear();
        s_dtyGoldNumSp = null;
        s_dtySilverNumSp.Clear();
        s_dtySilverNumSp = null;
        s_dtyCannonNumSp.Clear();
        s_dtyCannonNumSp = null;
        s_dtyRoomGoldNumSp.Clear();
        s_dtyRoomGoldNumSp = null;
        s_dtyHeadImgSp.Clear();
        s_dtyHeadImgSp = null;
        m_dtySourcesName = null;
        s_dtyColorRingNum.Clear();
        s_dtyColorRingNum = null;
        s_dtyFishDialog.Clear();
        s_dtyFishDialog = null;
        s_dtyFishPrice.Clear();
        s_dtyFishPrice = null;
        s_dtyBulletPrice.Clear();
        s_dtyBulletPrice = null;
        s_dtyBaojiNumSp.Clear();
        s_dtyBaojiNumSp = null;
        s_dtyLevelUpSp.Clear();
        s_dtyLevelUpSp = null;
    }
    #endregion
    #region 添加UI资源
    private static List<SpResItem> s_liSpRes = new List<SpResItem>();
    /// <summary>
    /// Rebuilds the prefix table. SaveSprite and the Resources loaders take the first entry whose
    /// prefix starts the sprite name, so the order only matters when one prefix begins another, and
    /// the trailing underscores keep that from happening.
    /// </summary>
    private void AddSPRes()
    {
        s_liSpRes.Clear();
        s_liSpRes.Add(new SpResItem(c_sSPRanking, s_dtyRankingSp, "s_dtyRankingSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRankingGoldNum, s_dtyRankingGoldNumSp, "s_dtyRankingGoldNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRankingLevelNum, s_dtyRankingLevelNumSp, "s_dtyRankingLevelNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRankingNum, s_dtyRankingNumSp, "s_dtyRankingNumSp"));

        s_liSpRes.Add(new SpResItem(c_sSPVip, s_dtyVipSp, "s_dtyVipSp"));
        s_liSpRes.Add(new SpResItem(c_sSPVipPao, s_dtyVipPaoSp, "s_dtyVipPaoSp"));
        s_liSpRes.Add(new SpResItem(c_sSPVipPaoName, s_dtyVipPaoNameSp, "s_dtyVipPaoNameSp"));
        s_liSpRes.Add(new SpResItem(c_sSPVipPayNum, s_dtyVipPayNumSp, "s_dtyVipPayNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPSCDiamondIcon, s_dtySCDiamondIconSp, "s_dtySCDiamondIconSp"));
        s_liSpRes.Add(new SpResItem(c_sSPSCGoldIcon, s_dtySCGoldIconSp, "s_dtySCGoldIconSp"));

        s_liSpRes.Add(new SpResItem(c_sSPPropIcon, s_dtyPropIconSp, "s_dtyPropIconSp"));
        s_liSpRes.Add(new SpResItem(c_sSPHeadUIContain, s_dtyHeadImgSp, "s_dtyHeadImgSp"));
        s_liSpRes.Add(new SpResItem(c_sSPPropCountNum, s_dtyPropCountNumSp, "s_dtyPropCountNumSp"));

        s_liSpRes.Add(new SpResItem(c_sSPGoldNum, s_dtyGoldNumSp, "s_dtyGoldNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPSilverNum, s_dtySilverNumSp, "s_dtySilverNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPCannonNum, s_dtyCannonNumSp, "s_dtyCannonNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRoomGoldNum, s_dtyRoomGoldNumSp, "s_dtyRoomGoldNumSp"));

        s_liSpRes.Add(new SpResItem(c_sSPColorRingNum, s_dtyColorRingNum, "s_dtyColorRingNum"));
        s_liSpRes.Add(new SpResItem(c_sSPBigFishTip, s_dtyBigFishTipSp, "s_dtyBigFishTipSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMissionGoldNum, s_dtyMissionGoldNumSp, "s_dtyMissionGoldNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPFishType, s_dtyFishTypeSp, "s_dtyFishTypeSp"));
        s_liSpRes.Add(new SpResItem(c_sSPOnlineRewardTime, s_dtyOnlineRewardTimeSp, "s_dtyOnlineRewardTimeSp"));
        s_liSpRes.Add(new SpResItem(c_sSPGameYuLeiIcon, s_dtyGameYuLeiIconSp, "s_dtyGameYuLeiIconSp"));
        s_liSpRes.Add(new SpResItem(c_sSPGameYuLeiUse1, s_dtyGameYuLeiUse1Sp, "s_dtyGameYuLeiUse1Sp"));
        s_liSpRes.Add(new SpResItem(c_sSPGameYuLeiUse2, s_dtyGameYuLeiUse2Sp, "s_dtyGameYuLeiUse2Sp"));
        s_liSpRes.Add(new SpResItem(c_sSPGameYuLeiTimeDown, s_dtyGameYuLeiTimeDownSp, "s_dtyGameYuLeiTimeDownSp"));

        s_liSpRes.Add(new SpResItem(c_sSPRoomName, s_dtyRoomNameSp, "s_dtyRoomNameSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRoomCannonRateNum, s_dtyRoomCannonRateNumSp, "s_dtyRoomCannonRateNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMailReadState, s_dtyMailReadStateSp, "s_dtyMailReadStateSp"));

        s_liSpRes.Add(new SpResItem(c_sSPFriendVip, s_dtyFriendVipSp, "s_dtyFriendVipSp"));
        s_liSpRes.Add(new SpResItem(c_sSPGameVipPlus, s_dtyVipPlusSp, "s_dtyVipPlusSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRedPacket, s_dtyRedPacketSp, "s_dtyRedPacketSp"));

        s_liSpRes.Add(new SpResItem(c_sSPResLoadFish, s_dtyResLoadFishSp, "s_dtyResLoadFishSp"));
        s_liSpRes.Add(new SpResItem(c_sSPResLoadDot, s_dtyResLoadDotSp, "s_dtyResLoadDotSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMeiRiLoginRewardBg, s_dtyMeiRiLoginRewardBgSp, "s_dtyMeiRiLoginRewardBgSp"));
        s_liSpRes.Add(new SpResItem(c_sSPRedPacketMsgRMB, s_dtyRedPacketMsgRMBSp, "s_dtyRedPacketMsgRMBSp"));
        s_liSpRes.Add(new SpResItem(c_sSPLevelUp, s_dtyLevelUpSp, "s_dtyLevelUpSp"));
        s_liSpRes.Add(new SpResItem(c_sSPBaoJiNum, s_dtyBaojiNumSp, "s_dtyBaojiNumSp"));

        s_liSpRes.Add(new SpResItem(c_sSPColorRingFish, s_dtyColorRingFishSp, "s_dtyColorRingFishSp"));
        s_liSpRes.Add(new SpResItem(c_sSPColorRingGoldNum, s_dtyColorRingGoldNumSp, "s_dtyColorRingGoldNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPColorRingSliverNum, s_dtyColorRingSliverNumSp, "s_dtyColorRingSliverNumSp"));

        s_liSpRes.Add(new SpResItem(c_sSPRoomIslandName, s_dtyRoomIslandNameSp, "s_dtyRoomIslandNameSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMuchThrowRate, s_dtyMuchThrowRateSp, "s_dtyMuchThrowRateSp"));

        s_liSpRes.Add(new SpResItem(c_sSPChatEmoticon, s_dtyChatEmoticons, "s_dtyMuchThrowRateSp"));
        s_liSpRes.Add(new SpResItem(c_sSPVipPlusNum, s_dtyVipPlusNumSp, "s_dtyVipPlusNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMoraGoldNum, s_dtyMoraGoldNumSp, "s_dtyMoraGoldNumSp"));
        s_liSpRes.Add(new SpResItem(c_sSPMora, s_dtyMoraSp, "s_dtyMoraSp"));
    }
    /// <summary>
    /// Pairs a name prefix with its target dictionary and a tag that appears in duplicate-key log
    /// messages.
    /// </summary>
    private class SpResItem
    {
        public string sStartStr;
        public Dictionary<string, Sprite> dty;
        public string sTag;
        public SpResItem(string sStartStr, Dictionary<string, Sprite> dty, string sTag = "")
        {
            this.sStartStr = sStartStr;
            this.dty = dty;
            this.sTag = sTag;
        }
    }
    #endregion
    #region 加载用

    #region public function

    /// <summary>
    /// Entry point for loading a scene's assets. It must run after CheckNeedLoadFile has finished,
    /// or the chosen list is empty and nothing loads. When the target is 3, Resources sprites and
    /// text load at once; bundle loading starts 0.3 s later through Invoke.
    /// </summary>
    public void StartLoadAssets()
    {
        CheckLoadRes();
        m_fTotalStartTime = Time.realtimeSinceStartup;
        //加载静态资源
        if (GameScene.s_iLoadingTargetSceneID == 3)
        {
            LoadSpriteFromResources();
        }
        Invoke("LoadGameAssets", 0.3f);
    }
    /// <summary>
    /// Keeps the loading chain going: while the current id is a key in the chosen list, it starts
    /// LoadAssets, which raises the id and calls back here. Once the id passes the last key, or the
    /// list is null because the assets were already loaded, the chain stops.
    /// </summary>
    public void LoadGameAssets()
    {
        if (m_dtySourcesName != null && m_dtySourcesName.ContainsKey(m_iCurSourceID))
        {
            StartCoroutine(LoadAssets());
        }
    }

    /// <summary>
    /// Scales against a 1280×738 base, e.g. 1920×1107 gives rates 1.5 and 1.5.
    /// </summary>
    public void SetResolution(int width, int height)
    {
        Constant.Exe_Width_RealRate = width / 1280f;
        Constant.Exe_Height_RealRate = height / 738f;
    }
    #endregion

    #region BundleLoader

    /// <summary>
    /// 预加载资源
    /// </summary>
    private int m_aMaxCache = 500;//MB
    /// <summary>
    /// Set in Awake; every bundle, manifest and version URL is built from it.
    /// </summary>
    private string m_sDataPath = string.Empty;
    /// <summary>
    /// Name of the manifest bundle that CheckNeedLoadFile reads.
    /// </summary>
    private string m_sManifestName = string.Empty;
    /// <summary>
    /// Version list read from the data path: the first line is the version, then one
    /// "name,size,md5" line per file.
    /// </summary>
    private string m_sVersionFileName = "resversion.ver";
    [HideInInspector]
    public int m_iResCount = 3;//资源总数，在ResCount中设置
    [HideInInspector]
    public int m_iResLoadedCount = 0;//记录当前加载的资源数量，在加载的时候读取

    /// <summary>
    /// Bundle names in this list go to the game list and all others to the login list when the
    /// manifest is split.
    /// </summary>
    private List<string> m_liGameResName = new List<string>();
    private Dictionary<int, string> m_dtyLoginLoadSourcesName = new Dictionary<int, string>();//登陆场景加载资源的名字
    private Dictionary<int, string> m_dtyGameLoadSourcesName = new Dictionary<int, string>();//游戏场景加载资源的名字

    /// <summary>
    /// The list being loaded now, pointed at the login or game list by CheckLoadRes, or null when
    /// nothing needs loading. Its keys must run 0, 1, 2… because LoadAssets walks them by adding
    /// one.
    /// </summary>
    private Dictionary<int, string> m_dtySourcesName = new Dictionary<int, string>();//正式场景加载资源名字

    private int m_iCurSourceID = 0;//当前加载的ID
    private float m_fTotalStartTime = 0f;//跟踪读取资源的信息----开始时间
    private float m_fTotalLoadTime = 0f;//跟踪读取资源的信息---总的加载时间
    /// <summary>
    /// Never reset here, so a second FishDialog load continues numbering where the first stopped.
    /// </summary>
    private int m_iFishDialogCount = 0;//用来记录鱼的对话的个数作为key
    /// <summary>
    /// One parsed row of the version file; ParseVersionFile collects rows keyed by name.
    /// </summary>
    public struct FileMsg
    {
        public string sName;
        public string sMD5;
        public float fSize;//单位KB
    }
    /// <summary>
    /// The product is computed in int before the cast to long, so it stays exact only while max is
    /// below 2048.
    /// </summary>
    void SetMaxCache(int max)
    {
        Caching.maximumAvailableDiskSpace = (long)(max * 1024 * 1024);
    }

    /// <summary>
    /// Loads the bundle at m_iCurSourceID, sorts its contents by a substring of the bundle name,
    /// frees the bundle, then advances the id and the loaded count and calls LoadGameAssets for the
    /// next one. On a download error it stops without advancing, so the remaining bundles in the
    /// list are not loaded.
    /// </summary>
    public IEnumerator LoadAssets()
    {
        float fStartTime = Time.realtimeSinceStartup;

        if (!m_dtySourcesName.ContainsKey(m_iCurSourceID))
        {
            Debug.Log(TAG + "游戏资源不存在：" + m_iCurSourceID);
            yield break;
        }

        string sResName = m_dtySourcesName[m_iCurSourceID];
        // Version 0 is passed for every bundle, so a changed bundle is only fetched again after
        // CheckFileList has cleared the cache.
        WWW www = WWW.LoadFromCacheOrDownload(m_sDataPath + sResName, 0);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }
        AssetBundle mAssetBundle = www.assetBundle;

        // The checks run in this order and the first match wins, so a bundle name holding two of
        // these markers is handled by the earlier one. A bundle that matches none is still loaded,
        // unloaded and counted.
        if (sResName.Contains("spritenum_"))
        {
            Sprite[] sprites = mAssetBundle.LoadAllAssets<Sprite>();
            SaveSprite(sprites);
        }
        else if (sResName.Contains("spritebg_"))
        {
            Texture[] textures = mAssetBundle.LoadAllAssets<Texture>();
            SaveTexture(textures);
        }
        else if (sResName.Contains("textasset_"))
        {
            TextAsset[] objs = mAssetBundle.LoadAllAssets<TextAsset>();
            // Text bundles are parsed as config (type 1); path bundles below use type 0.
            SaveTextAsset(1, objs);
        }
        else if (sResName.Contains("path_"))
        {
            TextAsset[] objs = mAssetBundle.LoadAllAssets<TextAsset>();
            SaveTextAsset(0, objs);
        }
        else if (sResName.Contains("gameaudio_"))
        {
            AudioClip[] objs = mAssetBundle.LoadAllAssets<AudioClip>();
            SaveAudioClip(objs);
        }
        else if (sResName.Contains("prefabfish_"))
        {
            GameObject[] objs = mAssetBundle.LoadAllAssets<GameObject>();
            SaveGameObject(0, objs);
        }
        else if (sResName.Contains("prefabother_"))
        {
            GameObject[] objs = mAssetBundle.LoadAllAssets<GameObject>();
            SaveGameObject(1, objs);
        }
        // Passing false frees the bundle itself but keeps the assets already taken from it, which
        // the tables still reference.
        mAssetBundle.Unload(false);
        www.Dispose();

        float fEndTime = Time.realtimeSinceStartup;
        // Adds this bundle's time to the running total of bundle-loading time.
        m_fTotalLoadTime += (fEndTime - fStartTime);

        m_iResLoadedCount++;
        m_iCurSourceID++;
        LoadGameAssets();
    }
    /// <summary>
    /// Builds a "name_md5," string from the packaged version list and compares it with the copy
    /// saved locally. Any difference clears the whole bundle cache and saves the new string, so the
    /// next loads fetch fresh bundles. A failed read of the version file ends the chain here, and
    /// the manifest is never read.
    /// </summary>
    private IEnumerator CheckFileList()
    {
        // Waits 0.1 s before the local cache is read.
        yield return new WaitForSeconds(0.1f);
        //读取本地文件
        string sLocalFileNames = LocalCacheCtr.instance.ReadFile(LocalCacheCtr.EmFileType.ResVersion, true);

        //读取服务器上的文件
        string sUrl = m_sDataPath + m_sVersionFileName;
        WWW www = new WWW(sUrl);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(TAG + www.error);
            yield break;
        }
        string sVersionName = string.Empty;
        //文件名及MD5字典
        Dictionary<string, FileMsg> dtyFile = new Dictionary<string, FileMsg>();
        ParseVersionFile(www.text, dtyFile, ref sVersionName);
        string sSvrFileNames = string.Empty;
        // The string is built in the dictionary's own order, e.g. rows for "a" and "b" give
        // "a_<md5>,b_<md5>,", and that is compared as plain text with the saved copy.
        foreach (FileMsg item in dtyFile.Values)
        {
            sSvrFileNames += item.sName + "_" + item.sMD5 + ",";
        }
        //比较本地与服务端文件，如果不同，清空fish资源，并存储新的文件列表
        if (!sSvrFileNames.Equals(sLocalFileNames))
        {
            Debug.Log(TAG + "发现新文件，清除缓存");
            Caching.CleanCache();
            LocalCacheCtr.instance.SaveToFile(LocalCacheCtr.EmFileType.ResVersion, sSvrFileNames, true, false);

        }
        else
        {
            Debug.Log(TAG + "资源未更新");
        }
        www.Dispose();
        StartCoroutine(CheckNeedLoadFile());
    }
    /// <summary>
    /// Reads the standard AssetBundleManifest from the manifest bundle and numbers every bundle
    /// name from 0 into the game list if it appears in m_liGameResName, otherwise into the login
    /// list.
    /// </summary>
    private IEnumerator CheckNeedLoadFile()
    {
        //再次断是否有版本信息
        string sUrl = m_sDataPath + m_sManifestName;
        WWW www = new WWW(sUrl);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(TAG + www.error);
            www.Dispose();
            yield break;
        }

        AssetBundle ab = www.assetBundle;
        AssetBundleManifest bundleManifest = (AssetBundleManifest)ab.LoadAsset("AssetBundleManifest");
        string[] gourpnames = bundleManifest.GetAllAssetBundles();

        // Clearing the current list means no loading can run until CheckLoadRes picks one of the
        // rebuilt lists.
        m_dtySourcesName = null;
        m_dtyLoginLoadSourcesName.Clear();
        m_dtyGameLoadSourcesName.Clear();

        int gamenum = 0;
        int loginnum = 0;

        // Each list gets its own counter, so both are numbered 0, 1, 2… with no gaps, which the
        // one-step walk in LoadAssets relies on.
        foreach (string name in gourpnames)
        {
            if (m_liGameResName.Contains(name))
            {
                m_dtyGameLoadSourcesName.Add(gamenum++, name);
            }
            else
            {
                m_dtyLoginLoadSourcesName.Add(loginnum++, name);
            }
        }
        ab.Unload(false);
        bundleManifest = null;
        www.Dispose();
    }

    /// <summary>
    /// 检查是否需要加载资源
    /// </summary>
    public void CheckLoadRes()
    {
        if (GameScene.s_iLoadingTargetSceneID == 3)
        {
            m_dtySourcesName = AssetLoaded ? null : m_dtyLoginLoadSourcesName;
        }
        else if (GameScene.s_iLoadingTargetSceneID == 4)
        {
            m_dtySourcesName = AssetLoaded ? null : m_dtyGameLoadSourcesName;
        }

        // m_iResCount and m_iResLoadedCount give the total and the progress for the chosen list;
        // with nothing to load the total is 0.
        m_iResCount = (m_dtySourcesName == null) ? 0 : m_dtySourcesName.Count;
        m_iResLoadedCount = 0;
        m_iCurSourceID = 0;
    }

    #endregion

    #region FileFuncitons

    /// <summary>
    /// Fills dtyFile from the version text and returns the first line as the version. Null or empty
    /// input leaves both untouched.
    /// </summary>
    private void ParseVersionFile(string sContent, Dictionary<string, FileMsg> dtyFile, ref string sVersionName)
    {
        if (sContent == null || sContent.Length == 0) { return; }
        string[] files = sContent.Split('\n');
        sVersionName = files[0];//存储版本号
        int iRowIndex = 0;
        foreach (string file in files)
        {
            // Row 0 is the version, so parsing starts at the second row. Rows without exactly
            // three comma-separated fields, such as a blank last line, are skipped.
            if (iRowIndex > 0)
            {
                string[] msgs = file.Split(',');
                if (msgs != null && msgs.Length == 3)
                {
                    FileMsg fileMsg;
                    fileMsg = new FileMsg();
                    fileMsg.sName = msgs[0];
                    // Parsed with the invariant culture so a '.' decimal point is read the same on
                    // every device locale, e.g. "12.5" → 12.5.
                    fileMsg.fSize = float.Parse(msgs[1], System.Globalization.CultureInfo.InvariantCulture);
                    fileMsg.sMD5 = msgs[2];
                    // A name that appears twice makes Dictionary.Add throw, which ends the
                    // coroutine that called this.
                    dtyFile.Add(msgs[0], fileMsg);
                }
            }
            iRowIndex++;
        }
    }
    #endregion

    //载入
    private void SaveTextAsset(int type, TextAsset[] objs)
    {
        foreach (TextAsset item in objs) { SaveTextAsset(type, item); }
    }
    /// <summary>
    /// Type 0 treats the asset as a path and type 1 as a config file chosen by its exact name.
    /// Unknown names under type 1 are ignored.
    /// </summary>
    private void SaveTextAsset(int type, TextAsset obj)
    {
        string name = obj.name.Trim();
        if (type == 0)
        {
            List<PathPointItem> path;
            // Assets whose name starts with the numeric value of BirdName.SHIREN followed by "_"
            // use the separate ShiRenYu path reader.
            if (name.StartsWith((((ushort)BirdName.SHIREN).ToString() + "_")))
            {
                path = ReadTextAsset.ReadShiRenYuPath(obj.text);
            }
            else
            {
                path = ReadTextAsset.ReadPath(obj.text);
            }
            AddToDictionary<string, List<PathPointItem>>(name, path, s_dtyPaths, "s_dtyPaths");
        }
        else if (type == 1)
        {
            if (name.Equals("GameCfg"))
            {
                string sContent = obj.text;
                // Entries are split on ';' and then on '='. Only the text between the first and
                // second '=' is used as the value, and Trim removes line breaks around each key
                // and value.
                string[] contentArr = sContent.Split(';');
                foreach (string content in contentArr)
                {
                    string[] kvArr = content.Split('=');
                    if (kvArr.Length > 1)
                    {
                        string key = kvArr[0].Trim();
                        // Contains is used for the price keys and StartsWith for the others, so a
                        // key holding "BulletPrice" anywhere counts as a bullet price. A value
                        // that is not a number makes Parse throw and stops the rest of the file.
                        if (key.Contains("BulletPrice"))
                        {
                            int value = int.Parse(kvArr[1].Trim());
                            AddToDictionary<string, int>(key, value, s_dtyBulletPrice, "s_dtyBulletPrice");
                        }
                        else if (key.Contains("BirdPrice"))
                        {
                            int value = int.Parse(kvArr[1].Trim());
                            AddToDictionary<string, int>(key, value, s_dtyFishPrice, "s_dtyFishPrice");
                        }
                        else if (key.StartsWith("VipPlus"))
                        {
                            uint value = uint.Parse(kvArr[1].Trim());
                            key = key.Replace("VipPlus", string.Empty);
                            AddToDictionary<string, uint>(key, value, s_dtyVipPlus, "s_dtyVipPlus");
                        }
                        else if (key.StartsWith("BirdName"))
                        {
                            string value = kvArr[1].Trim();
                            key = key.Replace("BirdName", string.Empty);
                            AddToDictionary<string, string>(key, value, s_dtyFishName, "s_dtyFishName");
                        }
                        else
                        {
                            AddToDictionary<string, string>(key, kvArr[1].Trim(), s_dtyGameCfg, "s_dtyGameCfg");
                        }

                    }
                }
            }
            else if (name.Equals("FishDialog"))
            {
                string sContent = obj.text;
                string[] sLineArr = sContent.Split('\n');
                foreach (string sline in sLineArr)
                {
                    // Lines of one character or less, such as a bare '\r' or an empty line, are
                    // skipped; longer lines are kept as they are.
                    if (sline.Length > 1)
                    {
                        AddToDictionary<int, string>(m_iFishDialogCount++, sline, s_dtyFishDialog, "s_dtyFishDialog");
                    }
                }
            }
            else if (name.Equals("LoadTips"))
            {
                s_liLoadTipText.Clear();
                string sContent = obj.text;
                string[] sLineArr = sContent.Split('\n');
                foreach (string sline in sLineArr)
                {
                    // Removes every space, including those inside a tip.
                    string sLine = sline.Replace(" ", string.Empty);
                    if (sLine.Length > 1)
                    {
                        s_liLoadTipText.Add(sLine);
                    }
                }
            }
            else if (name.Contains("shape_"))
            {
                string sContent = obj.text;
                // An empty shape file is logged but still parsed and added.
                if (sContent.Trim().Length == 0)
                {
                    Debug.LogError(TAG + "Error empty in file:" + name);
                }
                // Skips the 6 characters of "shape_", e.g. "shape_12" → 12.
                int shapeID = int.Parse(name.Substring(6, name.Length - 6));
                AddToDictionary<int, Shape>(shapeID, new Shape(shapeID, sContent), s_dtyShape, "s_dtyShape");
            }
            else if (name.Equals("ChatConfig"))
            {
                string sContent = obj.text;
                // Turns CRLF line breaks into ';', so entries can be separated by either. Keys
                // with none of the three prefixes are ignored.
                sContent = sContent.Replace("\r\n", ";");
                string[] arrContentLine = sContent.Split(';');
                foreach (string sContentLine in arrContentLine)
                {
                    string[] arrkv = sContentLine.Split('=');
                    if (arrkv.Length > 1)
                    {
                        string key = arrkv[0].Trim();
                        if (key.StartsWith("emoticon_vip_"))
                        {
                            // e.g. "emoticon_vip_5=2" stores emoticon 5 → vip 2.
                            int eid = int.Parse(key.Replace("emoticon_vip_", string.Empty));
                            int vip = int.Parse(arrkv[1].Trim());
                            AddToArrangeDictionary<int, int>(eid, vip, s_dtyChatEmoticonsVip, "s_dtyChatEmoticons");
                        }
                        else if (key.StartsWith("phrases_text_"))
                        {
                            int pid = int.Parse(key.Replace("phrases_text_", string.Empty));
                            string phrases = arrkv[1].Trim();
                            AddToArrangeDictionary<int, string>(pid, phrases, s_dtyChatPhrases, "s_dtyChatPhrases");
                        }
                        else if (key.StartsWith("phrases_vip_"))
                        {
                            int pid = int.Parse(key.Replace("phrases_vip_", string.Empty));
                            int vip = int.Parse(arrkv[1].Trim());
                            AddToArrangeDictionary<int, int>(pid, vip, s_dtyChatPhrasesVip, "s_dtyChatPhrasesVip");
                        }
                    }
                }
            }
        }
    }
    private void SaveAudioClip(AudioClip[] objs)
    {
        foreach (AudioClip item in objs) { SaveAudioClip(item); }
    }

    /// <summary>
    /// Every clip goes into the game audio table under its trimmed name.
    /// </summary>
    private void SaveAudioClip(AudioClip obj)
    {

        string name = obj.name.Trim();
        AddToDictionary<string, AudioClip>(name, obj, s_dtyGameAudios, "s_dtyGameAudios");
    }
    private void SaveGameObject(int type, GameObject[] objs)
    {
        foreach (GameObject item in objs) { SaveGameObject(type, item); }
    }
    /// <summary>
    /// Type 0 stores fish prefabs by name; any other type fills the single prefab slots by exact
    /// name and drops other names. A later bundle with the same slot name replaces the earlier
    /// prefab, with no duplicate check.
    /// </summary>
    private void SaveGameObject(int type, GameObject obj)
    {
        string name = obj.name.Trim();
        //fish有2个地方需要加载资源
        if (type == 0)
        {
            AddToDictionary<string, GameObject>(name, obj, s_dtyFishPrefabs, "s_dtyFishPrefabs");
        }
        else
        {
            Debug.Log("SaveGameObject:" + name);
            if (name.Equals("CoinModels"))
            {
                s_goCoinModels = obj;
            }
            else if (name.Equals("FishDialog"))
            {
                s_goFishDialog = obj;
            }
            else if (name.Equals("TipGoldNum"))
            {
                s_goTipGoldNum = obj;
            }
            else if (name.Equals("TipSilverNum"))
            {
                s_goTipSilverNum = obj;
            }
            else if (name.Equals("RoomFishList"))
            {
                s_goRoomFishList = obj;
            }
            else if (name.Equals("BulletNet"))
            {
                s_goBulletNet = obj;
            }
        }
    }
    private void SaveTexture(Texture[] objs)
    {
        foreach (Texture item in objs) { SaveTexture(item); }
    }
    private void SaveTexture(Texture obj)
    {
        string name = obj.name.Trim();
        if (name.Contains("back"))
        {
            AddToDictionary<string, Texture>(name, obj, s_dtyBgTextures, "s_dtyBgTextures");
        }
    }
    private void SaveSprite(Sprite[] sprites)
    {
        foreach (Sprite item in sprites) { SaveSprite(item); }
    }
    /// <summary>
    /// Strips the first matching prefix and stores the sprite under the rest of its name, e.g.
    /// "104_7" goes to s_dtyRoomGoldNumSp under "7". A sprite with no matching prefix is dropped.
    /// </summary>
    private void SaveSprite(Sprite sprite)
    {
        string name = sprite.name.Trim();
        SpResItem item = s_liSpRes.Find(x => name.StartsWith(x.sStartStr));
        if (item != null) AddToDictionary<string, Sprite>(name.Substring(item.sStartStr.Length), sprite, item.dty, item.sTag);
    }
    /// <summary>
    /// 添加到字典中
    /// </summary>
    private void AddToDictionary<T, V>(T key, V value, Dictionary<T, V> dty, string sTag = "")
    {
        if (!dty.ContainsKey(key))
        {
            dty.Add(key, value);
        }
        else
        {
            Debug.LogError(TAG + "Error Exist keyName in " + sTag + ":" + key);
        }
    }
    /// <summary>
    /// Same first-wins rule as AddToDictionary, for ArrangeDictionary tables.
    /// </summary>
    private void AddToArrangeDictionary<T, V>(T key, V value, ArrangeDictionary<T, V> dty, string sTag = "")
    {
        if (!dty.ContainsKey(key))
        {
            dty.Add(key, value);
        }
        else
        {
            Debug.LogError(TAG + "Error Exist keyName in " + sTag + ":" + key);
        }
    }
    #region 检查
    /// <summary>
    /// Reports in one log line whether all six single prefabs were assigned, after logging each
    /// missing one.
    /// </summary>
    private void CheckPrefabLost()
    {
        m_bAssetLost = false;
        CheckPrefab(s_goCoinModels, "s_goCoinModels");
        CheckPrefab(s_goFishDialog, "s_goFishDialog");
        CheckPrefab(s_goTipGoldNum, "s_goTipGoldNum");
        CheckPrefab(s_goTipSilverNum, "s_goTipSilverNum");
        CheckPrefab(s_goRoomFishList, "s_goRoomFishList");
        CheckPrefab(s_goBulletNet, "s_goBulletNet");

        if (m_bAssetLost)
        {
            Debug.Log("资源文件有丢失");
        }
        else
        {
            Debug.Log("资源文件完整");
        }
    }
    private void CheckPrefab(GameObject obj, string sObjName)
    {
        if (obj == null)
        {
            Debug.LogError("Error Prefab Lost:" + sObjName);
            m_bAssetLost = true;
        }
    }
    #endregion

    #region RARE
    /// <summary>
    /// 加载静态资源
    /// </summary>
    private void LoadSpriteFromResources()
    {
        LoadSpritePrefabFromResources("SpritePrefab/SpritesGame");
        LoadSpritePrefabFromResources("SpritePrefab/SpritesGame2");
        LoadSpritePrefabFromResources("SpritePrefab/SpritesPlaza");
        LoadSpritePrefabFromResources("SpritePrefab/SpritesGameChat");
        //TextAsset
        string sPath = "TextAsset/";

        LoadTextAssetsFromResources(sPath);
    }
    /// <summary>
    /// Stores sprites under their full names, with no prefix removed.
    /// </summary>
    private void LoadSpriteFromResources(string sPath, Dictionary<string, Sprite> dty, string sTag = "")
    {
        Sprite[] sps = Resources.LoadAll<Sprite>(sPath);
        foreach (Sprite sp in sps)
        {
            AddToDictionary<string, Sprite>(sp.name, sp, dty, sTag);
        }
    }
    /// <summary>
    /// Resources.Load returns null for a missing asset, and reading its text then throws. Spaces
    /// are removed before splitting, so a privilege text also loses its inner spaces.
    /// </summary>
    private void LoadTextAssetVipPrivilegeFromResources(string sFatherFolderName)
    {
        string sPath = sFatherFolderName + "VipPrivilege";
        s_liVipPrivilege.Clear();
        TextAsset asset = Resources.Load<TextAsset>(sPath);
        string[] contArr = asset.text.Split('\n');
        foreach (string sCont in contArr)
        {
            string sArg = sCont.Replace(" ", string.Empty);
            string[] sArgs = sArg.Split('=');
            if (sArgs.Length > 1)
            {
                sArgs[1] = sArgs[1].Replace("\\n", "\n");
                s_liVipPrivilege.Add(sArgs[1]);
            }
        }
    }
    private void LoadLoadTipsFromResources(string sFatherFolderName)
    {
        string sPath = sFatherFolderName + "LoadTips";
        s_liLoadTipText.Clear();
        TextAsset asset = Resources.Load<TextAsset>(sPath);
        string[] arrLineContent = asset.text.Split('\n');
        foreach (string sLineContent in arrLineContent)
        {
            string sLine = sLineContent.Replace(" ", string.Empty);
            if (sLine.Length > 1)
            {
                s_liLoadTipText.Add(sLine);
            }
        }
    }
    /// <summary>
    /// Text assets loaded this way go through the same config parsing as "textasset_" bundles.
    /// </summary>
    private void LoadTextAssetsFromResources(string sFatherFolderName)
    {
        TextAsset[] objs = Resources.LoadAll<TextAsset>(sFatherFolderName);
        SaveTextAsset(1, objs);
    }
    /// <summary>
    /// Each line must split into exactly three '='-separated parts, "id=name=explain", after spaces
    /// are removed; other lines are skipped. An id that is not a number throws.
    /// </summary>
    private void LoadTextAssetPropFromResources(string sFatherFolderName)
    {
        string sPath = sFatherFolderName + "Prop";
        s_dtyProp.Clear();
        TextAsset asset = Resources.Load<TextAsset>(sPath);
        string[] contArr = asset.text.Split('\n');
        foreach (string sCont in contArr)
        {
            string sArg = sCont.Replace(" ", string.Empty);
            string[] sArgs = sArg.Split('=');
            if (sArgs.Length == 3)
            {
                Prop prop = new Prop();
                prop.iPropID = int.Parse(sArgs[0]);
                prop.sName = sArgs[1];
                prop.sExplain = sArgs[2];
                AddToDictionary<string, Prop>(prop.iPropID.ToString(), prop, s_dtyProp, "s_dtyProp");
            }
        }
    }
    /// <summary>
    /// 加载音效
    /// </summary>
    public void LoadAudioFromResources()
    {
        // Adds clips from the AudioNoPack folder to the same game audio table, where the first
        // loaded name wins.
        string sFatherFolderName = "AudioNoPack";
        AudioClip[] objs = Resources.LoadAll<AudioClip>(sFatherFolderName);
        SaveAudioClip(objs);
    }
    /// <summary>
    /// UI,prefab
    /// </summary>
    /// <param name="sFolderName"></param>
    private void LoadSpritePrefabFromResources(string sFolderName)
    {
        GameObject[] prefabsGame = Resources.LoadAll<GameObject>(sFolderName);
        foreach (GameObject prefabGame in prefabsGame)
        {
            Sprite sp = prefabGame.GetComponent<SpriteRenderer>().sprite;//由于UI的prefab中使用的是SpriteRanderer而不是Image，所以这里需要调用sp = prefabGame.GetComponent<SpriteRenderer>().sprite;
            string name = sp.name;
            foreach (SpResItem item in s_liSpRes)
            {
                /*
                 * 宇雷buff显示时出现问题，代码中显示的buff资源名字与实际制作名字不一致
                 * 这里暂时修改为.Dither为Trim掉，不做严格检查
                 */
                if (name.Contains(".Dither"))
                {
                    name = name.Replace(".Dither", string.Empty);
                }
                if (name.StartsWith(item.sStartStr))
                {
                    AddToDictionary<string, Sprite>(name.Substring(item.sStartStr.Length), sp, item.dty, item.sTag);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// UI,atlas
    /// </summary>
    /// <param name="sAtlasName"></param>
    private void LoadSpriteAtlas1FromResources(string sAtlasName)
    {
        Sprite[] sps = Resources.LoadAll<Sprite>(sAtlasName);
        foreach (Sprite sp in sps)
        {
            string name = sp.name;
            foreach (SpResItem item in s_liSpRes)
            {
                if (name.StartsWith(item.sStartStr))
                {
                    AddToDictionary<string, Sprite>(name.Substring(item.sStartStr.Length), sp, item.dty, item.sTag);
                    break;
                }
            }
        }
    }
    #region 预加载预置物
    /// <summary>
    /// Looks in the cache first, then loads from "Prefab/" and caches the prefab. A missing prefab
    /// is logged and returns null without being cached, so every later call for it hits Resources
    /// again.
    /// </summary>
    public static GameObject GetPrefab(string sName)
    {
        if (s_dtyPrefab.ContainsKey(sName))
        {
            return s_dtyPrefab[sName];
        }
        GameObject go = Resources.Load<GameObject>("Prefab/" + sName);
        if (go)
        {
            s_dtyPrefab.Add(sName, go);
            return go;
        }
        Debug.LogError("预置资源未找到：GetPrafab：" + sName);
        return null;
    }
    /// <summary>
    /// Same lazy cache over "PrefabUI/", but a missing prefab throws instead of returning null.
    /// </summary>
    public static GameObject GetUIPrefab(string sName)
    {
        if (s_dtyUIPrefab.ContainsKey(sName))
        {
            return s_dtyUIPrefab[sName];
        }
        GameObject go = Resources.Load<GameObject>("PrefabUI/" + sName);
        if (go)
        {
            s_dtyUIPrefab.Add(sName, go);
            return go;
        }
        throw new System.Exception("Prefab not found:PrefabUI/" + sName);
    }
    #endregion
    #endregion

    #endregion
}
