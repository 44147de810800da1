/*
 * Buffers network messages and socket link/close events in two static queues, so one side can push
 * them and another can drain them later, with each queue accessed under a lock on itself. PushData
 * and PushSocketEventData stamp each entry with the push time and enqueue it, and ReadData and
 * ReadSocketData dequeue one entry at a time, so callers check CanRead or CanReadSocket first.
 * Hall and Room messages are counted against per-type limits set by Init, and a push over a limit
 * fires that type's callback and is dropped. ClearData, ClearSocketData and FreeCache empty the
 * queues; FreeCache also sets them to null until a later push or Init recreates them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataGameCache
{
    private static int      s_iMaxSize = 300;
    /// <summary>
    /// Default limits, which Init replaces with the caller's values.
    /// </summary>
    private static int      s_iMaxHallSize = 1000;
    private static int      s_iMaxRoomSize = 300;

    /// <summary>
    /// Number of Hall and Room entries now queued: raised in PushData, lowered in ReadData and
    /// zeroed by Init and ClearData.
    /// </summary>
    private static int      s_iCurHallSize = 0;
    private static int      s_iCurRoomSize = 0;

    private static DateTime     s_DTCurTime;
    private static System.Action AcOutOfSizeCallBack;
    private static System.Action AcHallOutOfSizeCallBack;
    private static System.Action AcRoomOutOfSizeCallBack;

    private static UInt16 s_uPushID = 0;
    private static UInt16 s_uReadID = 0;

    private static bool s_bInit = false;

    /// <summary>
    /// HallSocket and RoomSocket match no case in the PushData and ReadData switches, so they are
    /// queued without being counted or limited.
    /// </summary>
    public enum EnDataType
    {
        Hall    = 0,
        Room    = 1,
        HallSocket = 100,
        RoomSocket = 101,
    };

    public enum EnSocketType
    {
        Hall = 0, Room = 1,
    }

    //socket event codes: link result (the code GameFrame pushes), close
    public static class SocketEventType
    {
        public const int Link = GlobalDef.SOCKET_STATUS_MESSAGE, Close = 1;
    }

    public struct DataGame
    {
        public EnDataType   uType;
        public GlobalDef.CMD_Command    cmd;
        /// <summary>
        /// The caller's array itself is stored, not a copy, so later changes to it show up when the
        /// entry is read.
        /// </summary>
        public byte[]       bData;
        public UInt16       uSize;
        public DateTime     dtInTime;
    }

    public struct SocketEventData
    {
        public EnSocketType  enType;
        public int nEventCode;
        public int nResultCode;
        public DateTime dtInTime;
    }

    private static List<DataGame> s_liData;

    private static Queue<DataGame>  s_quData = new Queue<DataGame>();
    private static Queue<SocketEventData> s_quSocketData = new Queue<SocketEventData>();

    /// <summary>
    /// Resets the counters and empties the message queue but leaves the socket event queue
    /// untouched.
    /// </summary>
    public static void Init(System.Action AcHallOutOfSizeCallBack, System.Action AcRoomOutOfSizeCallBack, int iMaxHallSize, int iMaxRoomSize)
    {
        DataGameCache.AcHallOutOfSizeCallBack = AcHallOutOfSizeCallBack;
        DataGameCache.AcRoomOutOfSizeCallBack = AcRoomOutOfSizeCallBack;
        s_iMaxHallSize = iMaxHallSize;
        s_iMaxRoomSize = iMaxRoomSize;

        s_iCurHallSize = 0;
        s_iCurRoomSize = 0;

        s_bInit = true;

        if(null == s_quData)
        {
            s_quData = new Queue<DataGame>();
        }
        else{
            s_quData.Clear();
        }
    }

    /// <summary>
    /// Any exception is logged and the event is lost rather than passed to the caller.
    /// </summary>
    public static void PushSocketEventData(EnSocketType enSocketEventType, int nEventCode, int nResultCode)
    {
        try
        {
            if(null == s_quSocketData)
            {
                s_quSocketData = new Queue<SocketEventData>();
            }

            lock(s_quSocketData)
            {
                SocketEventData data;
                data.enType     = enSocketEventType;
                data.nEventCode = nEventCode;
                data.nResultCode= nResultCode;
                data.dtInTime   = DateTime.Now;
                s_quSocketData.Enqueue(data);
            }
        }
        catch(System.Exception err)
        {
            Debug.LogError("Exception in PushSocketEventData:" + err.ToString());
        }
    }

    /// <summary>
    /// With a null queue, data keeps whatever value the caller passed in.
    /// </summary>
    public static void ReadSocketData(ref SocketEventData data)
    {
        if(null == s_quSocketData)
        {
            return;
        }

        lock(s_quSocketData)
        {
            // Dequeue throws on an empty queue, and nothing here catches it, so CanReadSocket
            // should be checked first.
            data = s_quSocketData.Dequeue();
        }
    }

    public static void PushData(EnDataType dataType, GlobalDef.CMD_Command cmdID, byte[] data, UInt16 dataSize)
    {
        try
        {
            if(null == s_quData)
            {
                s_quData = new Queue<DataGame>();
            }

            lock(s_quData)
            {
                DataGame game;
                game.uType = dataType;
                game.cmd = cmdID;
                game.bData = data;
                game.uSize = dataSize;
                game.dtInTime = DateTime.Now;
                switch (dataType)
                {
                    case EnDataType.Hall:
                        // The old value is compared before the increment, and the increment is
                        // undone when a message is dropped. With a limit of 1000 and no reads,
                        // pushes 1 to 1001 are queued and push 1002 is dropped, leaving the
                        // counter at 1001.
                        if (s_iCurHallSize++ > s_iMaxHallSize)
                        {
                            if (null != AcHallOutOfSizeCallBack)
                            {
                                AcHallOutOfSizeCallBack();
                            }
                            s_iCurHallSize--;
                            return;
                        }
                        break;
                    case EnDataType.Room:
                        // The log shows the counter after the increment: with a limit of 300, the
                        // first dropped push logs 302 before the counter falls back to 301. The
                        // log line runs only when a callback is set.
                        if (s_iCurRoomSize++ > s_iMaxRoomSize)
                        {
                            if (null != AcRoomOutOfSizeCallBack)
                            {
                                Debug.Log("房间消息数量：" + s_iCurRoomSize);
                                AcRoomOutOfSizeCallBack();
                            }
                            s_iCurRoomSize--;
                            return;
                        }
                        break;
                }
                // Reached only when the type is under its limit or is not counted.
                s_quData.Enqueue(game);
            }
        }
        catch(System.Exception err)
        {
            // The dropped message is only logged; the caller gets no error.
            Debug.LogError("Exception in PushData:" + err.ToString());
        }
    }

    public static void ReadData(ref DataGame dataGame)
    {
        if(null == s_quData)
        {
            return;
        }

        lock(s_quData)
        {
            // As with socket events, this throws on an empty queue, so callers check CanRead
            // first.
            dataGame = s_quData.Dequeue();
            switch (dataGame.uType)
            {
                case EnDataType.Hall:
                    // Matches the increment made when the entry was pushed, freeing one slot under
                    // the limit.
                    s_iCurHallSize--;
                    break;
                case EnDataType.Room:
                    s_iCurRoomSize--;
                    break;
            }
        }
    }

    public static int GetDataCount()
    {
        // Count is read without taking the lock, so the value may be out of date by the time it is
        // used.
        return null == s_quData ? 0 : s_quData.Count;
    }

    public static bool CanRead()
    {
        return null != s_quData && s_quData.Count > 0;
    }

    public static bool CanReadSocket()
    {
        return null != s_quSocketData && s_quSocketData.Count > 0;
    }

    public static void ClearData()
    {
        if(null == s_quData)
        {
            return;
        }

        lock(s_quData)
        {
            s_quData.Clear();
            // The counters are zeroed together with the queue so they keep matching the number of
            // queued entries.
            s_iCurHallSize = 0;
            s_iCurRoomSize = 0;
        }
    }

    public static void ClearSocketData()
    {
        if(null == s_quSocketData)
        {
            return;
        }

        lock(s_quSocketData)
        {
            s_quSocketData.Clear();
        }
    }

    public static void FreeCache()
    {
        if(null != s_quData)
        {
            if(null == s_quData)
            {
                return;
            }

            lock(s_quData)
            {
                s_quData.Clear();
                // After this, CanRead returns false and the next PushData or Init creates a new
                // queue.
                s_quData = null;
            }
        }

        if(null != s_quSocketData)
        {
            if(null == s_quSocketData)
            {
                return;
            }

            lock(s_quSocketData)
            {
                s_quSocketData.Clear();
                s_quSocketData = null;
            }
        }
   }
}
