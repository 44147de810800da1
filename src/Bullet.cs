/*
 * Holds one bullet's state, copied property by property from a server send-bullet message, or left
 * at defaults by the parameterless constructor; neither constructor sets BulletTransform or
 * MoveActionId, so other code must assign them.
 */
using System;
using UnityEngine;

public class Bullet
{
    public Bullet()
    {
    }

    public Bullet(CMD_GameScene.CMD_S_Send_Bullet bullet)
    {
        // Returns early, leaving every property at its default, when the message compares equal to
        // null.
        if (bullet.Equals(null))
            return;
        this.Id = bullet.id_;
        this.ChairId = bullet.chair_id_;
        this.CannonType = bullet.cannon_type_;
        this.CannonLevel = bullet.cannon_level_;
        this.Rotation = bullet.rotation_;
        this.Scened = bullet.scened_;
        this.Postion = bullet.position_;
        this.Time = bullet.time_;
        this.VipPlus = bullet.vip_plus_;
        m_uPowerTime = bullet.power_times_;
        m_uLockID = bullet.locking_bird_id_;
    }

    public uint Id { get; set; }
    public float Rotation { get; set; }
    public Byte Scened { get; set; }
    public UInt16 ChairId { get; set; }
    public UInt16 CannonType { get; set; }
    public UInt16 CannonLevel { get; set; }
    public uint Time { get; set; }
    public CMD_GameScene.Point Postion { get; set; }
    public uint VipPlus { get; set; }
    public uint m_uPowerTime { get; set; }
    public uint MoveActionId { get; set; }
    public Transform BulletTransform { get; set; }
    public int m_uLockID { get; set; }
}
