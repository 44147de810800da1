/*
 * Declares two unmanaged structs with sequential layout, 8-byte packing and inline fixed byte
 * buffers, so both need unsafe code.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 8)]
unsafe struct CMD_GP_BankStorage2222
{
	public long iStorageValue;//银行余额
	public uint dwUserID;
	public fixed byte szInsurePass[33];
};

[StructLayout(LayoutKind.Sequential, Pack = 8)]
unsafe struct ExampleStruct2
{
	public byte b1;
	public byte b2;
	public int i3;
	public fixed byte a4[1];
	public decimal d5;
};
