/*
 * Struct with three Int32 fields, including expire and refresh times, plus an Int16 site count.
 */
using System;
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct CurrentTrainerInfo
	{
		public Int32	trainer_id;		//训练者ID
		public Int32	expire_time; //过期时间
		public Int32	refresh_time;   //刷新时间
		public Int16	train_site_count;		//开启窗口的个数
	};
}
