/*
 * Decodes the story step reply into result, special_action, story_index, story_id and an optional
 * reward block held in story_reward.
 */
using System;

namespace PNet
{
	public class pNetMsgStoryStepRespone : pNetMessage 
	{
		public int result;	// 剧情奖励返回结果
		public SPECIAL_ACTION special_action;		// 游戏结束动作
		public int story_index;		// 剧情index索引
		public int story_id;			// 剧情id
		public StoryRewardInfo story_reward = new StoryRewardInfo();

		public pNetMsgStoryStepRespone () : base()
		{
			msgId = (int)MessageID.SMSG_STORY_STEP_RESP;	
		}
		
		public override void FromBytes (byte[] data, int startIndex)
		{
			int index = startIndex;
			// result takes a single byte even though the field is an int.
			result = data [index];
			index ++;
			special_action = (SPECIAL_ACTION)BitConverter.ToInt16(data, index);
			index += 2;
			story_index = System.BitConverter.ToInt32 (data, index);
			index += 4;
			story_id = System.BitConverter.ToInt32 (data, index);
			index += 4;

			PRODUCT_TYPE type = (PRODUCT_TYPE)BitConverter.ToInt16(data, index);
			index += 2;
			// The 20-byte reward body is present only when the type is not UNKNOWN; otherwise
			// story_reward keeps whatever id, count, position, expiry and item type it held
			// before.
			if (type != PRODUCT_TYPE.UNKNOWN) {
				story_reward.reward_id = System.BitConverter.ToInt32 (data, index);
				index += 4;
				story_reward.reward_count = System.BitConverter.ToInt32 (data, index);
				index += 4;
				story_reward.item_pos = System.BitConverter.ToInt32 (data, index);
				index += 4;
				story_reward.item_expire_time = System.BitConverter.ToUInt32 (data, index);
				index += 4;
				story_reward.item_type = System.BitConverter.ToInt32(data, index);
				index += 4;
			}
			// These two are set on every decode, so story_reward.reward_type tells whether the
			// reward fields were read this time.
			story_reward.story_id = story_id;
			story_reward.reward_type = type;
		}
	}
}
