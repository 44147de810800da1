/*
 * Builds a fish record from one of four server bird messages or from a shape point, copying only
 * the fields each source carries so the rest keep their defaults. Path birds, mix-group birds and
 * shape points get a path id and type. Path birds and shape points also get a delay, an offset and
 * the name "Fish" plus the id. Circle birds get elapsed time and an angle, and line birds get a
 * position unpacked from one packed integer.
 */
using System;
using UnityEngine;
using Com.Calvevel.Vallenor.Entity;

public class Fish
{
    public Fish(CMD_GameScene.CMD_S_Send_Circle_Bird circle_Bird)
    {
        this.Id = circle_Bird.id_;
        this.Type = circle_Bird.type_;
        this.Elapsed = circle_Bird.elapsed_;
        this.Rotation = circle_Bird.circle_angle_;
    }

    public Fish(CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird MixGroupBird)
    {
        this.Id = MixGroupBird.id_;
        this.Type = MixGroupBird.type_;
        this.Elapsed = MixGroupBird.elapsed_;
        this.MainType = MixGroupBird.head_;
        this.ChildType = MixGroupBird.child_;
        this.PathId = MixGroupBird.path_id_;
        this.PathType = MixGroupBird.path_type_;
    }

    /// <summary>
    /// The caller supplies the id. Shape-point fish always use path type 4 and keep the point's
    /// pixel position as their PathOffset.
    /// </summary>
    public Fish(uint id, ShapePoint shapePoint) 
    {
        this.Id = id;
        this.Type = (Byte)shapePoint.iType;
        this.PathId = (UInt16)shapePoint.iPathID;
        this.PathType = 4;
        this.PathDelay = shapePoint.fDelay;

        CMD_GameScene.Point temp;
        temp.x = shapePoint.v3PosPix.x;
        temp.y = shapePoint.v3PosPix.y;
        temp.z = shapePoint.v3PosPix.z;
        this.PathOffset = temp;

        this.FishName = ("Fish" + id).Trim();
    }

    public Fish(CMD_GameScene.CMD_S_Send_Path_Bird pathBird)
    {
        this.Id = pathBird.id_;
        this.Type = pathBird.type_;
        this.Item = pathBird.item_;
        this.PathId = pathBird.path_id_;
        this.PathType = pathBird.path_type_;
        this.PathDelay = pathBird.path_delay_;
        this.PathOffset = pathBird.path_offset_;
        this.FishName =("Fish"+pathBird.id_).Trim();
        this.GroupID = pathBird.group_id_;
    }

    public Fish(CMD_GameScene.CMD_S_Send_Line_Bird line_Bird)
    {
        this.Id = line_Bird.id_;
        this.Type = line_Bird.type_;
        this.Elapsed = line_Bird.elapsed_;
        CMD_GameScene.Point temp = new CMD_GameScene.Point();
        // The packed value holds x in its low 16 bits and y in its high 16 bits, with y subtracted
        // from 738; e.g. 0x00C80064 gives x = 100 and y = 738 - 200 = 538.
        temp.x = LOWORD((int)line_Bird.position_);
        temp.y = 738 - HIWORD((int)line_Bird.position_);
        this.Position = temp;
    }

    public uint Id { get; set; }
    public float Rotation { get; set; }
    public Size Size { get; set; }
    public CMD_GameScene.Point Position { get; set; }
    public Byte Type { get; set; }
    public Byte Item { get; set; }
    public Byte Live { get; set; }
    public UInt16 PathId { get; set; }
    public Byte PathType { get; set; }
    public float PathDelay { get; set; }
    public CMD_GameScene.Point PathOffset { get; set; }
    public float Elapsed { get; set; }
    public Byte MainType { get; set; }
    public Byte ChildType { get; set; }
    public UInt16 GroupID { get; set; }
    public uint MoveActionId { get; set; }
    public string FishName { get; set; }
    public Transform HideTransform { get; set; }

    /// <summary>
    /// Shifts right 16 and masks, so the result is always 0..65535, even for a negative input.
    /// </summary>
    private static int HIWORD(int n)
    {
        return ((n >> 16) & 0xffff);
    }

    /// <summary>
    /// Keeps only the low 16 bits, so the result is 0..65535.
    /// </summary>
    private static int LOWORD(int n)
    {
        return (n & 0xffff);
    }
}
