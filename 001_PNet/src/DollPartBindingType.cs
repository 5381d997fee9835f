/// <summary>
/// 纸娃娃部件的挂接方式：挂在指定骨骼上的刚体部件 (有骨骼名)，或并入蒙皮网格的部件 (无骨骼名)。
/// </summary>
public enum DollPartBindingType
{
	eDPBT_Located = 0,
	eDPBT_Skinned = 1,
	Combine = eDPBT_Located,
	Autosensor = eDPBT_Located,
	Skinned = eDPBT_Skinned,
	Receptive = eDPBT_Skinned,
}
