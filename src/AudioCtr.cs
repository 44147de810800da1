/*
 * Plays background music and sound effects through two AudioSources, looking clips up by name in
 * AssetsLoadCtr.s_dtyGameAudios. Awake records the first instance as the static access point, and
 * Start restores each source's mute flag from LocalCacheCtr, so that cache must be ready by then.
 * Background music goes through PlayBGM or PlayGameBGM into PlayBGMAudio, which swaps the clip
 * only when it differs from the one playing. Effects go through the PlayEffectAudio overloads,
 * which play nothing while effects are muted. The SetMute methods change a source and store the
 * choice as "1" or "0".
 */
using System;
using UnityEngine;

public class AudioCtr : MonoBehaviour
{
    public AudioSource effectAudio;
    public AudioSource bgmAudio;

    /// <summary>
    /// Set by Awake to the first AudioCtr that wakes; later instances leave it unchanged.
    /// </summary>
    public static AudioCtr instance;

    #region 音乐资源名称
    public const String c_sBGShiRenYu = "BG_shirenyu";
    #endregion

    #region 环境音

    public const String c_sBGSceneContain = "scene";

    public const String c_sBigfishdeadContain = "Bigfishdead";

    public const String c_sHugefishdeadContain = "Hugefishdead";

    public const String c_sSmallFishDeadContain = "smallfishdead";

    #endregion

    public const String c_sFishContain = "fish";

    #region 炮台音

    public const String c_sCoinSound = "jinbi";
    public const String c_sBulletBaoZha = "bulletbaozha"; //炮台子弹爆炸音效

    #endregion

    #region UI界面特效音
    public const String c_sChangeGun = "changegun";
    public const String c_sCompuleteTask = "CompuleteTask"; //成功获得任务大奖
    public const String c_sTaskLose = "TaskLose"; //任务满后，无大奖，保底奖励
    public const String c_sDiamondChange = "diamondChange";
    public const String c_sWave = "fishwave"; //全屏大闪动
    public const String c_sFreezeFish = "freezefish"; //冰冻所有鱼
    public const String c_sGetAward = "getaward"; //获得奖励
    public const String c_sGetWhat = "getwhat";
    public const String c_sGunShot = "gunShot"; //炮弹发射开火
    public const String c_sHitFish = "hitFish"; //子弹击中鱼类
    public const String c_sLevelUp = "levelup"; //炮台升级
    public const String c_sSuperTurntableRotate = "SuperTurntableRotate";
    public const String c_sSuperTurntableStart = "SuperTurntableStart"; //巨奖开始
    public const String c_sUnlockGun = "unlockgun"; //解锁新炮
    public const String c_sUpDownPao = "updownpao"; //上下炮弹
    public const String c_sWarning = "warning";//头鱼提示
    public const String c_sYiDuiJinBi = "yiduijinbi"; //金币兑换积分

    #endregion

    #region 按键音

    public const String c_sKeySound = "button";

    #endregion

    #region BGM音效

    public const String c_sLoginBgm = "bg_lobby";

    public const String c_sPlazaBgm = "bg_lobby";

    public const String c_sLoadingBgm = "bg_lobby";

    public const String c_sGameBgm = "scene0";

    #endregion

    #region 内存中记录播放过的音乐
    /// <summary>
    /// The first two cache clips after the first successful lookup in PlayKeySound and PlayGunShot;
    /// m_acCurBg is the clip PlayBGMAudio last started.
    /// </summary>
    private AudioClip m_acKeySound;
    private AudioClip m_acGunShot;
    private AudioClip m_acCurBg;
    #endregion
	private void Awake(){
		if (instance != null){
			return;
		}
		instance = this;
	}

	void Start () {
        bgmAudio.mute = ReadBGMMute();
        effectAudio.mute = ReadEffectMute();
	}

    #region 播放Login_BGM

    public void PlayLoginBgm() {
        PlayBGM(c_sLoginBgm);
    }

    #endregion

    #region 播放Plaza_BGM

    public void PlayPlazaBgm(){
        PlayBGM(c_sPlazaBgm);
    }

    #endregion

    #region 播放Loading_BGM

    public void PlayLoadingBgm(){
        PlayBGM(c_sLoadingBgm);
    }

    #endregion

    #region 播放Effect_Audio

    /// <summary>
    /// Muted effects are dropped rather than queued, so unmuting later does not replay anything
    /// missed; PlayOneShot lets clips overlap on the one source.
    /// </summary>
    public void PlayEffectAudio(AudioClip clip) {
        if (effectAudio.mute){
            return;
        }
        effectAudio.PlayOneShot(clip);
    }

    /// <summary>
    /// The dictionary is searched only until the clip has been found once; while the name is absent
    /// nothing plays and the search repeats on the next call.
    /// </summary>
    public void PlayKeySound() {
        if (m_acKeySound == null) {
            if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(c_sKeySound)) {
                m_acKeySound = AssetsLoadCtr.s_dtyGameAudios[c_sKeySound];
                PlayEffectAudio(m_acKeySound);
            }
        } else {
            PlayEffectAudio(m_acKeySound);
        }
    }

    public void PlayGunShot() {
        if (m_acGunShot == null) {
            if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(c_sGunShot)) {
                m_acGunShot = AssetsLoadCtr.s_dtyGameAudios[c_sGunShot];
                PlayEffectAudio(m_acGunShot);
            }
        } else {
            PlayEffectAudio(m_acGunShot);
        }
    }

    /// <summary>
    /// Mute is checked before the dictionary lookup; an unknown name plays nothing.
    /// </summary>
    public void PlayEffectAudio(String name) {
        if (effectAudio.mute){
            return;
        }

        if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(name)) {
            AudioClip clip = AssetsLoadCtr.s_dtyGameAudios[name];
            PlayEffectAudio(clip);
        }
    }
    #endregion

    #region 播放GameBgm

    public void PlayGameBGM(int nSceneID)
    {
        // The key is built by appending the number, e.g. scene 3 gives "scene3"; if that clip is
        // absent, "scene0" is tried through PlayBGM, which in turn falls back to the lobby clip.
        String name = c_sBGSceneContain + nSceneID;
        if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(name)) {
            PlayBGMAudio(AssetsLoadCtr.s_dtyGameAudios[name]);
        } else {
            PlayBGM(c_sGameBgm);
        }
    }

    #endregion

    #region 播放指定BGM
    /// <summary>
    /// An unknown name falls back to the login music; if neither clip is loaded, the current music
    /// keeps playing.
    /// </summary>
    public void PlayBGM(String sAudioName) {
        if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(sAudioName)) {
            PlayBGMAudio(AssetsLoadCtr.s_dtyGameAudios[sAudioName]);
        } else if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(c_sLoginBgm)) {
            PlayBGMAudio(AssetsLoadCtr.s_dtyGameAudios[c_sLoginBgm]);
        }
    }

    public void PlayBGMAudio(AudioClip clip) {
        // Comparing against the last started clip keeps a repeated request, such as the three
        // lobby methods that share one clip, from restarting the track.
        if (m_acCurBg != clip) {
            m_acCurBg = clip;
            bgmAudio.Stop();
            bgmAudio.clip = clip;
            bgmAudio.Play();
        }
    }
    #endregion

    #region 设置Mute值
    public void SetMuteBgm(bool mute){
        bgmAudio.mute = mute;

        // The source flag takes effect at once; the stored value is what Start restores next time.
        WriteBGMMute(mute);
    }

    public void SetMuteEffect(bool mute){
        effectAudio.mute = mute;

        WriteEffectMute(mute);
    }

    public bool GetBGMMuteState(){
        return bgmAudio.mute;
    }
    public bool GetEffectMuteState(){
        return effectAudio.mute;
    }
    #endregion

    #region 读取写入Mute数据到缓存中
    /// <summary>
    /// 读取BGM Mute
    /// </summary>
    /// <returns></returns>
    private bool ReadBGMMute(){
        // Only a stored 1 means muted; 0 is passed as the fallback value, and any other number
        // reads as unmuted.
        int iIsBgm = LocalCacheCtr.instance.ReadIntFromPrefs(LocalCacheCtr.EmPrefsKey.IsMusicMute, 0);
        if (iIsBgm == 1){
            return true;
        }
        return false;
    }

    /// <summary>
    /// 读取Effect Mute
    /// </summary>
    /// <returns></returns>
    private bool ReadEffectMute(){
        int iIsEffect = LocalCacheCtr.instance.ReadIntFromPrefs(LocalCacheCtr.EmPrefsKey.IsEffectMute, 0);
        if (iIsEffect == 1){
            return true;
        }
        return false;
    }

    /// <summary>
    /// 写入BGM Mute
    /// </summary>
    /// <param name="mute">设置true or false</param>
    private void WriteBGMMute(bool mute){
        if (mute){
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.IsMusicMute, "1"); //静音
        }else{
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.IsMusicMute, "0"); //开启
        }
    }

    /// <summary>
    /// 写入Effect Mute
    /// </summary>
    /// <param name="mute">设置true or false</param>
    private void WriteEffectMute(bool mute){
        if (mute){
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.IsEffectMute, "1"); //静音
        }else{
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.IsEffectMute, "0"); //开启
        }
    }
    #endregion


    public void PlayFishDiedEffect(int nFishType,int nPathType) {
        // A type-specific clip, e.g. "fish7", wins. Otherwise the first matching group is used:
        // types up to 4 use the small-fish clips, then the big list, then path type 10 or the huge
        // list; a fish in none of these plays nothing.
        String name = c_sFishContain + nFishType;
        if (AssetsLoadCtr.s_dtyGameAudios.ContainsKey(name)) {
            PlayEffectAudio(AssetsLoadCtr.s_dtyGameAudios[name]);
        } else {
            if (nFishType <= 4) {
                name = c_sSmallFishDeadContain + UnityEngine.Random.Range(0, 1);
                PlayEffectAudio(name);
            } else if (FishGameCfg.SceneBigbirdList.Contains(nFishType)) {
                // The integer Random.Range excludes its upper bound, so the suffix is 0 to 3.
                name = c_sBigfishdeadContain + UnityEngine.Random.Range(0, 4);
                PlayEffectAudio(name);
            } else if (nPathType == 10 || FishGameCfg.SceneHugebirdList.Contains(nFishType)) {
                name = c_sHugefishdeadContain + UnityEngine.Random.Range(0, 4);
                PlayEffectAudio(name);
            }
        }
    }

}
