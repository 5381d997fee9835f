/*
 * Builds one skill presentation as an ordered list of layers (effect, animation, event and sound)
 * from one of three data sources, and each layer is created with a reference back to this show.
 * The effect layer reads the show's game object, soldier, target list, attack trick, editor-view
 * flag and visibility from that reference. The usual order is Initialize, then setting those
 * context properties, then Start, then FixedUpdate each tick. Stop, BreakAllButEffect or Destroy
 * ends it. TargetPosition and Visible push their values into layers that already exist, so they
 * take effect only after Initialize has filled the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JnShow {
	// 标识这个技能表现听过的ID
	// 在点击技能的时候用这个ID，可以作为提示的数据
	public int m_id;
	
	protected GameObject m_gameObject;
	protected SoldierController m_soldier;
	protected Vector3 m_targetPosition;
	protected AttackTrick m_attackTrick;
	
	/// <summary>
	/// 技能是否结束的标识
	/// </summary>
	protected bool m_bStopped = false;
	
	/// <summary>
	/// 技能是否被其它状态打断的标识
	/// </summary>
	protected bool m_bBreaked = false;

    //用于区分全局表现，与玩家的技能表现
    protected bool m_isPlayerJiNeng = false;
	
	/// <summary>
	/// 技能所用表现的数据的集合
	/// </summary>
	protected List<JnShowLayer> m_showLayers = new List<JnShowLayer>();

    /// <summary>
    /// 是否可视，纯技能测试需隐藏
    /// </summary>
    private bool m_visible = true;

    protected List<GameObject> m_targetObjectList = new List<GameObject>();
	public JnShow()
	{
        IsEditorView = false;
    }

	public bool IsEditorView {
		get;
		set;
	}
	public List<JnShowLayer> Layers {
		get { return m_showLayers; }
	}

	/// <summary>
	/// Only a change of value does any work, and only layers of type 1 (effect layers) that still
	/// hold an effect object have their renderers switched; layers whose object has been passed to
	/// bullets are skipped.
	/// </summary>
	public bool Visible {
		get { return m_visible; }
		set {
			if (m_visible != value) {
				m_visible = value;
				foreach (JnShowLayer layer in m_showLayers) {
					if (layer.m_iType == 1
					    && ((JnShowLayerEffect)layer).m_efObject != null) {
						Renderer[] renderers = ((JnShowLayerEffect)layer).m_efObject.GetComponentsInChildren<Renderer> ();
						foreach (Renderer r in renderers) {
							r.enabled = m_visible;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 根据表现数据初始化技能表现
	/// 这些数据也是通过spreadsheet导出的数据
	/// </summary>
	/// <param name="str_params"></param>
	public void Initialize(string[] str_params) {
		// Text format: a tag line such as "<EffectLayer>" opens a layer and picks its class
		// through CreateLayer, the lines that follow are collected, and the next tag line closes
		// it and passes those lines to the layer. For example "<EffectLayer>", "飞向目标:1",
		// "</EffectLayer>" gives one effect layer initialized with one line. Lines outside any tag
		// are ignored.
		bool bInsideALayer = false;
		List<string> layerData = null;
		JnShowLayer layer = null;
		for (int i=0; i < str_params.Length; i++) {
			string line = string.Empty;
			if (bInsideALayer) {
				if (this.IsLayerNode(str_params[i], ref line)) {
					bInsideALayer = false;
                    //parse layerData
					layer.Initialize(layerData.ToArray());
				} else {
					layerData.Add(str_params[i]);
				}
			} else {
				if (!bInsideALayer && this.IsLayerNode(str_params[i], ref line)) {
					bInsideALayer = true;
					if (layerData != null) {
						layerData.Clear();
					}
					layerData = new List<string>();
					layer = CreateLayer(line);
					m_showLayers.Add(layer);
				}
			}
		}
	}
		/// <summary>
	/// 根据表现数据初始化技能表现
	/// 这些数据是导出表现编辑器的数据
	/// 
	/// 是JnShowEditor导出的二进制数组初始化成的表现数据
	/// </summary>
		/// <param name="data"></param>
	public void Initialize(JnShowData data)
	{
		// One layer per data entry, added in the data's order, and the show id is copied
		// afterwards.
		JnShowLayer layer = null;
        for (int layerIndex = 0; layerIndex < data.m_layers.Count; layerIndex++)
        {
            JnShowDataLayer item = data.m_layers[layerIndex];
            layer = CreateLayer(item.m_layerType);
            layer.Initialize(item);
            m_showLayers.Add(layer);
		}
		
		m_id = data.m_id;
	}
		/// <summary>
	/// 根据表现数据初始化技能表现
	/// 这些数据是导出的技能配置表现数据
	/// 
	/// 是JnShowConfParser导出的表现数据
	/// </summary>
		/// <param name="data"></param>
	public void Initialize(JnShowConfData data) {
		// Null data leaves the show with no layers and its id unchanged.
		if (data == null) {
			return;
		}
		JnShowLayer layer = null;

        TotemTools.ProfilerBeginSample("JnShow Initialize");
        for (int layerIndex = 0; layerIndex < data.m_layers.Count; layerIndex++)
        {
            JnShowDataLayer item = data.m_layers[layerIndex];
            layer = CreateLayer(item.m_layerType);
            layer.Initialize(item);

            m_showLayers.Add(layer);
        }
		
		m_id = data.m_id;
        TotemTools.ProfilerEndSample();
	}
	
	public float GetLeftEndTime()
	{
		for (int i = 0; i < m_showLayers.Count; ++i) {
			JnShowLayer layer = m_showLayers[i];
			// The cast relies on type 0 meaning an event layer; the first layer with a ResultOK
			// event decides the result.
			if (layer.m_iType == 0 && ((JnShowLayerEvent) layer).m_EventType == JnShowEventType.ResultOK) {
				return layer.GetLeftEndTime();
			}
		}
		
		// -1 means no layer carries a ResultOK event.
		return -1;
	}

    public bool IsFlyToTarget
    {
        get
        {
            // True as soon as any effect layer is set to fly to its targets.
            foreach (JnShowLayer layer in m_showLayers)
            {
                if (layer is JnShowLayerEffect
                    && ((JnShowLayerEffect)layer).IsFlyToTarget)
                {
                    return true;
                }
            }
            return false;
        }
    }

	public void Start() {
		foreach (JnShowLayer layer in m_showLayers) {
			// Every layer gets the same start time from BehaviourMgr.fixedTime, so layer timings
			// are measured from one shared moment.
			layer.ShowTime = BehaviourMgr.fixedTime;
		}
		m_bStopped = false;
	}
	
	/// <summary>
	/// Marks each layer disposed and sets the stopped flag; the FixedUpdate overload that takes a
	/// factor does nothing once this flag is set.
	/// </summary>
	public void Stop() {
		foreach (JnShowLayer layer in m_showLayers) {
			layer.Disposed = true;
		}
		m_bStopped = true;
	}
	
	/// <summary>
	/// A break disposes event layers of type OnAttack, Invisible and OnSpecialEffect, and disposes
	/// every sound layer. Effect layers keep playing. Any other layer type is flagged with
	/// m_JNShowBreak. Other event types are left as they are.
	/// </summary>
	public void BreakAllButEffect() {
		foreach (JnShowLayer layer in m_showLayers) {
			if (layer.m_iType == 0) {
				JnShowLayerEvent eventLayer = (JnShowLayerEvent) layer;
				if (eventLayer != null) {
					if (eventLayer.m_EventType == JnShowEventType.OnAttack 
						|| eventLayer.m_EventType == JnShowEventType.Invisible
						|| eventLayer.m_EventType == JnShowEventType.OnSpecialEffect) {
						layer.Disposed = true;
						continue;
					}
					
				}
			} else if (layer.m_iType == 2) {
				// sound
				layer.Disposed = true;
				continue;
			} else if (layer.m_iType == 1) {
				// effect
				
				continue;
			} else {
				// animation
				layer.m_JNShowBreak = true;
			}
		}
		
		m_bBreaked = true;
	}
	
	public void Destroy() {
		// Stop runs first so every layer is marked disposed before being destroyed, and clearing
		// the list makes later updates loop over nothing.
		Stop ();
		foreach (JnShowLayer layer in m_showLayers) {
			layer.Destroy();
		}
		m_showLayers.Clear();
	}
	
	public bool Stopped {
		get {
			return m_bStopped;
		}
	}

    /// <summary>
    /// 控制移动中特效的运作
    /// </summary>
    public void FixedUpdate()
    {
        // This overload updates every layer even after Stop.
        TotemTools.ProfilerBeginSample("JnShow FU");
        foreach (JnShowLayer layer in m_showLayers)
        {
            layer.Update();
        }
        TotemTools.ProfilerEndSample();
    }

    public void FixedUpdate(float fThinkBeilv)
    {

        if (m_bStopped == true)
            return;

        TotemTools.ProfilerBeginSample("JnShow FixedUpdate");
        foreach (JnShowLayer layer in m_showLayers)
        {
            layer.Update(fThinkBeilv);
            // A layer's update can stop the show, and the layers after it are then skipped for
            // this tick; the profiler sample is closed before returning so begin and end stay
            // paired.
            if (m_bStopped == true)
            {
                TotemTools.ProfilerEndSample();
                return;
            }
        }
        TotemTools.ProfilerEndSample();
    }
	
	public GameObject gameobject { 
		get {
			return m_gameObject;
		}
		set {
			m_gameObject = value;
		}
	}
	
	public SoldierController soldierController {
		get {
			return m_soldier;
		}
		set {
			m_soldier = value;
		}
	}
	
	public Vector3 TargetPosition {
		get {
			return m_targetPosition;
		}
		set {
			m_targetPosition = value;
			// Layers added after this setter runs do not receive the value.
			foreach (JnShowLayer layer in m_showLayers) {
				layer.TargetPosition = value;
			}
		}
	}
	
	public List<GameObject> TargetObjectList {
		get {
			return m_targetObjectList;
		}
		set {
			m_targetObjectList = value;
		}
	}
	
	public bool IsPlayerJiNeng {
		get {
			return m_isPlayerJiNeng;
		}
		set {
			m_isPlayerJiNeng = value;
		}
	}
	
	public AttackTrick AttackTrick {
		get {
			return m_attackTrick;
		}
		set {
			m_attackTrick = value;
		}
	}
	
	/// <summary>
	/// Any name other than the four layer tags returns null.
	/// </summary>
	protected JnShowLayer CreateLayer(string type)
	{
		JnShowLayer layer = null;

        if (type == "EffectLayer")
        {
            layer = new JnShowLayerEffect(this);
        }

        if (type == "AnimationLayer")
        {
            layer = new JnShowLayerAnimation(this);
        }

        if (type == "EventLayer")
        {
            layer = new JnShowLayerEvent(this);
        }

        if (type == "SoundLayer")
        {
            layer = new JnShowLayerSound(this);
        }

		return layer;
	}
	
	protected JnShowLayer CreateLayer(JnShowLayerType type)
	{
		JnShowLayer layer = null;

        if (type == JnShowLayerType.eJSLT_Effect)
        {
            layer = new JnShowLayerEffect(this);
        }

        if (type == JnShowLayerType.eJSLT_Animation)
        {
            layer = new JnShowLayerAnimation(this);
        }

        if (type == JnShowLayerType.eJSLT_Event)
        {
            layer = new JnShowLayerEvent(this);
        }

        if (type == JnShowLayerType.eJSLT_Sound)
        {
            layer = new JnShowLayerSound(this);
        }

		return layer;
	}
	
	protected bool IsLayerNode(string line, ref string type) { 
		// After spaces and tabs are trimmed, a line that starts with '<' is a tag, and its name
		// lies between "<" or "</" and the first '>'. For example "\t</SoundLayer>" gives
		// "SoundLayer".
		line = line.Trim(new char[] {' ', '\t'});
		if (line[0] == '<') {
			if (line[1] == '/') {
				type = line.Substring(2, line.IndexOf('>') - 2);
			} else {
				type = line.Substring(1, line.IndexOf('>') - 1);
			}
			return true;
		}
		
		return false;
	}
	
	public static bool IsIDNode(string line, ref int id) {
		line = line.Trim (new char[]{' ', '\t'});
		if(line.IndexOf("ID") == 0) {
			// Skips "ID" plus one separator character, so "ID:15" gives 15; a non-numeric rest
			// makes int.Parse throw.
			line = line.Substring(3);
			id = int.Parse(line);
			return true;
		}
		return false;
	}
	
	public static bool IsNameNode(string line, ref string name) {
		line = line.Trim (new char[]{' ', '\t'});
		if(line.IndexOf("Name") == 0) {
			// Skips "Name" plus one separator, so "Name:Fire" gives "Fire".
			line = line.Substring(5);
			name = line;
			return true;
		}
		return false;
	}
}
