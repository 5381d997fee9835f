/// <summary>
/// 纸娃娃部件的种类：底模 (base) 与装配到底模上的部件。后两组名字是配置表与换装代码对同一两类的叫法。
/// </summary>
public enum DollPartType
{
	eDPT_Base = 0,
	eDPT_Part = 1,
	Base = eDPT_Base,
	Ordinary = eDPT_Base,
	Fit = eDPT_Part,
}
