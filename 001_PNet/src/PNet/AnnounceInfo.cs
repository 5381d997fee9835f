/*
 * Value struct grouping a notice's id, order, title and content, each text paired with its own int
 * length field.
 */
using System.Timers;
using UnityEngine;
namespace PNet
{
	public struct AnnounceInfo
	{
		public int	notice_id;
		public int	notice_order;
		public int	notice_title_length;
		public string	notice_title_string;
		public int	notice_content_legth;
		public string	notice_content_string;
	};
}
