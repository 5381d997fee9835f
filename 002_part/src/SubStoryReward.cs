/*
 * Shows the current story's reward for 2 seconds, then shrinks the object to zero over 0.5 seconds
 * and ends. FillRewardInfo finds the reward by the current story id. A soldier reward uses a
 * separate node whose icon loads through OnAtlasLoaded. A hero reward uses the trainer's head
 * icon, and other types use an icon from the general atlas. The label text comes from parameter 2.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

class SubStoryReward : SubStory
{
    private const float DURATION = 2.0f;
    private const float DISAPPEAR_TIME = 0.5f;

    private UISprite m_reward_icon_sprite;
	private Transform m_reward_soldier_trans; //奖励中会有奖励士兵的头像，则使用此处的数据

    private TotemUILabel m_reward_label;
    private void Awake()
    {
        Transform my_transform = transform;
        m_reward_icon_sprite = my_transform.FindChild("reward_icon").GetComponent<UISprite>();
		m_reward_soldier_trans = my_transform.FindChild("reward_soldier"); 
        m_reward_label = my_transform.FindChild("message").GetComponent<TotemUILabel>();
    }

    public override void EndSubStory()
    {
        m_reward_label.SetText(new TotemString(string.Empty));

        base.gameObject.SetActiveRecursively(false);

        // Destroy is deferred to the end of the frame, so the base end still runs.
        GameObject.Destroy(this);
        base.EndSubStory();
    }


    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.SetActiveRecursively(true);

        FillRewardInfo();

        StartCoroutine(End());
    }

    void OnTouchAnyWhere(GameObject game_object)
    {
        StopCoroutine("End");
        EndSubStory();
    }

    IEnumerator End()
    {
        yield return new WaitForSeconds(DURATION);

        // The whole step object is scaled to zero over DISAPPEAR_TIME, and the end waits the same
        // time.
        TweenScale.Begin(this.gameObject, DISAPPEAR_TIME, Vector3.zero);


        yield return new WaitForSeconds(DISAPPEAR_TIME);

        EndSubStory();
    }

    void FillRewardInfo()
    {
        int story_id = StoryController.Instance.GetCurrentStory().story_id;
        StoryRewardTemplate story_reward = GameConf.Instance.GetStoryRewardTemplate(story_id);

        PRODUCT_TYPE reward_type = story_reward.reward_type;
        int reward_id = story_reward.reward_id;
        int reward_param = story_reward.reward_param;

        if( PRODUCT_TYPE.PRODUCT_TYPE_WORKERS == reward_type ) //是否为士兵
		{
			m_reward_icon_sprite.enabled = false;
			m_reward_soldier_trans.gameObject.SetActiveRecursively(true);

			UISprite solder_icon = m_reward_soldier_trans.FindChild("reward_icon").GetComponent<UISprite>();
			string icon_name = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(reward_id).id_head_icon;
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(solder_icon, icon_name, OnAtlasLoaded);

		}else
		{
			m_reward_icon_sprite.enabled = true;
			m_reward_soldier_trans.gameObject.SetActiveRecursively(false);

			if( PRODUCT_TYPE.PRODUCT_TYPE_HERO == reward_type ) //将领
			{
				 TrainerTemplate trainer = GameConf.Instance.GetTrainerInfoByID(reward_id);
				 TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_reward_icon_sprite, trainer.str_head_icon);
				 m_reward_icon_sprite.MakePixelPerfect();

			}
			else
			{
				//其他：包括水晶，能量，黄金
				string reward_icon_name = TotemSpriteHelper.NGUI_GetResourceNameInGeneralAtlas(reward_type);
				m_reward_icon_sprite.spriteName = reward_icon_name;
				m_reward_icon_sprite.MakePixelPerfect();
			}
		}

        m_reward_label.SetText(new TotemString(m_param_2));
    }


	/// <summary>
	/// Runs once the soldier icon atlas has loaded. It clears the top and right padding of the
	/// sprite named by the item id, sets the atlas shader and assigns the atlas. It then shows the
	/// atlas's first sprite and enables the icon.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite) {
		if(_sprite != null)
		{
			// This cast needs the loaded object to be a UISprite.
			UISprite oldSprite = (UISprite)_sprite;
			if(item!=null)
			{
				GameObject mAtlasObj = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
				if( mAtlasObj != null ) {
					UIAtlas _atlas = mAtlasObj.GetComponent<UIAtlas>();
					_atlas.GetSprite(item.m_id).paddingTop = 0; 
					_atlas.GetSprite(item.m_id).paddingRight = 0;
					_atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					oldSprite.atlas = _atlas;
					// With an empty sprite list, the sprite keeps its old name.
					if( _atlas.spriteList.Count > 0 )
					{
						oldSprite.spriteName = _atlas.spriteList[0].name;
					}

					oldSprite.enabled = true;
				}
			}
		}
	}
}
