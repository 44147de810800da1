/*
 * Estimates server time from one request/response exchange and Environment.TickCount, in
 * milliseconds held as uint, and measures how late a packet is against that estimate. GetInstance
 * hands out one shared instance, created and zeroed on first use.
 */
using System;

public class Timers
{
    public uint time_local_;                  // 本地时间             
    public uint time_trad_ ;                  // 网络传输延迟时差
    public uint server_time_;                 // 服务器时间

    private static Timers instnce;
    
    /// <summary>
    /// 构造参数
    /// </summary>
    public Timers() { }

    /// <summary>
    /// 获取时间类
    /// </summary>
    public static Timers GetInstance()
    {
        if (instnce == null)
        {
            instnce = new Timers();
            instnce.Init();
        }
            
        return instnce;
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        this.time_local_ = 0;
        this.time_trad_ = 0;
        this.server_time_ = 0;
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clean()
    {
        this.time_local_ = 0;
        this.time_trad_ = 0;
        this.server_time_ = 0;
    }

    /// <summary>
    /// 服务器时间换算公式
    /// </summary>
    /// <param name="client_time">本地时间</param>
    /// <param name="server_time">服务器时间</param>
    public void Time_Check(uint client_time, uint server_time)
    {
        // The formula treats client_time as the tick when the request left: sent at 1000 and
        // answered at 1200 gives a one-way delay of 100, so server time 5000 becomes 5100,
        // anchored at local tick 1200.
        this.time_local_ = (uint)System.Environment.TickCount;
        this.time_trad_ = (this.time_local_ - client_time) / 2;
        this.server_time_ = server_time + this.time_trad_;
    }

    /// <summary>
    /// 获取Tick时间
    /// </summary>
    /// <returns>int</returns>
    public int GetTimeCheck()
    {
        int tick_Count = System.Environment.TickCount;
        return tick_Count;
    }

    /// <summary>
    /// 获取时间差
    /// </summary>
    /// <param name="packet_time">数据包时间</param>
    public uint GetTimeDifference(uint packet_time)
    {
        // Before any Time_Check, or after Clean, a fixed 50 is returned.
        if (this.server_time_ == 0)
            return 50;

        uint temp = 0;

        // Packets stamped ahead of the estimate give 0; older ones give their age capped at 2000,
        // so an estimate of 5300 and a packet of 5100 give 200.
        if (this.get_unified_time() < packet_time)
        {
            temp = 0;
        }
        else
        {
            temp = this.get_unified_time() - packet_time;

            if (temp > 2000) temp = 2000;
        }
        return temp;
    }

    /// <summary>
    /// 获取统一时间。
    /// </summary>
    /// <returns>时间.</returns>
    public uint get_unified_time()
    {
        // Server time at the sync plus the ticks elapsed since then; unsigned subtraction keeps
        // the elapsed count correct across a TickCount wrap.
        return this.server_time_ + (uint)System.Environment.TickCount - this.time_local_;
    }

    /// <summary>
    /// 获取传输延迟时差
    /// </summary>
    /// <returns>延迟时差.</returns>
    public uint GetTrad()
    {
        return this.time_trad_;
    }
}
