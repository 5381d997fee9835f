/*
 * Describes one visual effect in a skill presentation, and its settings come either from
 * "key:value" text lines or from an editor data layer. When the layer enters the show, it creates
 * the effect object from an editor prefab path, a cached particle, a packaged FX asset or an empty
 * GameObject. It places the object either on a node of the show's game object or at the target
 * position, applies direction, rotation and soldier-width scaling, and hides it when the soldier
 * or show is invisible. A layer set to fly to targets hands the object to a new BulletController
 * for each target, using clones after the first. Otherwise the object stays owned by the layer
 * until OnLeaveShow or Destroy removes it.
 */
using System;
using UnityEngine;

public class JnShowLayerEffect : JnShowLayer {

    public bool m_isUsingPrefab;
    /// <summary>
    /// Asset path used only when m_isUsingPrefab is set; m_efPrefabName is instead looked up among
    /// the FX asset templates.
    /// </summary>
    public string m_ePrefabPath = string.Empty;
    public string m_efPrefabName = string.Empty;
    protected int m_efPrefabIdx;
    public Vector3 m_posOffset;
    public Vector3 m_rotateOffset;
    public Vector3 m_scaleOffset;
    public string m_attachPoint = string.Empty;
    protected bool m_bLoops = true;
    /// <summary>
    /// Owned by this layer until a flying bullet takes it over, after which it is set to null.
    /// </summary>
    public GameObject m_efObject = null;
    public bool m_usingParentDir;
    public bool m_isFlyToTarget;
    public bool m_isBulletForView;
    public bool m_isSolidTarget;
    public bool m_isTempAttach;
    private int m_effectLayer;
    /// <summary>
    /// -1 keeps the bullet's end effect id at -1; the data-layer Initialize overwrites it only with
    /// a positive id.
    /// </summary>
    public int m_endFlyEffectPrefabID = -1;
    /// <summary>
    /// A value of zero or less is replaced in OnEnterShow with 20, or 10 for solid-target flight.
    /// </summary>
    public int m_flySpeed = -1;
    public bool m_isUsingSoldierScale = true;

    public JnShowLayerEffect(JnShow show) : base(show) {
        m_efObject = null;
        // Type 1 is how JnShow recognizes effect layers in Visible and BreakAllButEffect.
        m_iType = 1;
    }

    /// <summary>
    /// Destroys the effect object only while the layer still holds it, and nulls the field so a
    /// second call does nothing.
    /// </summary>
    public override void Destroy() {
        base.Destroy();

        if (m_efObject != null) {
            GameObject.Destroy(m_efObject);
            m_efObject = null;
        }
    }

    public bool IsFlyToTarget {
        get { return m_isFlyToTarget; }
    }

    /// <summary>
    /// Each line is split on ':' into key and value, and the return value counts the recognized
    /// keys, except the fly speed, which is set but not counted. For example the lines "飞向目标:1" and
    /// "飞行速度:15" set m_isFlyToTarget and m_flySpeed = 15 and return 1. Any part after a second ':'
    /// is dropped.
    /// </summary>
    public override int Initialize(string[] str_params) {
        base.Initialize(str_params);

        int FieldCount = 0;
        foreach (string line in str_params) {
            string[] val = line.Split(':');
            if (val[0] == "特效名称") {
                // "0" or an empty value means no named effect.
                if (val[1] == "0" || val[1] == string.Empty) {
                    m_efPrefabName = string.Empty;
                } else {
                    m_efPrefabName = val[1].Trim();
                }
                // A name containing '/' switches OnEnterShow to its prefab-loading branch.
                if (m_efPrefabName.Contains("/"))
                    m_isUsingPrefab = true;
                ++FieldCount;
            }
            if (val[0] == "索引") {
                m_efPrefabIdx = int.Parse(val[1]);
                ++FieldCount;
            }
            if (val[0] == "位置偏移") {
                m_posOffset = TotemTools.toVector3(val[1]);
                ++FieldCount;
            }
            if (val[0] == "旋转偏移") {
                m_rotateOffset = TotemTools.toVector3(val[1]);
                ++FieldCount;
            }
            if (val[0] == "缩放") {
                m_scaleOffset = TotemTools.toVector3(val[1]);
                ++FieldCount;
            }
            if (val[0] == "绑定节点") {
                // Any value whose first character is '0' clears the attach point, and an empty
                // attach point makes OnEnterShow place the effect at the target position instead
                // of on a node.
                if (val[1][0] == '0') {
                    m_attachPoint = string.Empty;
                } else {
                    m_attachPoint = val[1].Trim();
                }
                ++FieldCount;
            }

            if (val[0] == "循环方式") {
                // Integer flags: 0 gives false, any other number gives true.
                if (int.Parse(val[1]) == 0)
                    m_bLoops = false;
                else
                    m_bLoops = true;
                ++FieldCount;
            }

            if (val[0] == "跟随方向") {
                if (int.Parse(val[1]) == 0)
                    m_usingParentDir = false;
                else
                    m_usingParentDir = true;
                ++FieldCount;
            }

            if (val[0] == "飞向目标") {
                if (int.Parse(val[1]) == 0)
                    m_isFlyToTarget = false;
                else
                    m_isFlyToTarget = true;
                ++FieldCount;
            }

            if (val[0] == "仅观看") {
                if (int.Parse(val[1]) == 0)
                    m_isBulletForView = false;
                else
                    m_isBulletForView = true;
                ++FieldCount;
            }

            if (val[0] == "定点飞行") {
                if (int.Parse(val[1]) == 0)
                    m_isSolidTarget = false;
                else
                    m_isSolidTarget = true;
                ++FieldCount;
            }

            if (val[0] == "到达特效") {
                m_endFlyEffectPrefabID = int.Parse(val[1]);
                ++FieldCount;
            }

            if (val[0] == "飞行速度") {
                m_flySpeed = int.Parse(val[1]);
            }

            if (val[0] == "跟随缩放") {
                if (int.Parse(val[1]) == 0)
                    m_isUsingSoldierScale = false;
                else
                    m_isUsingSoldierScale = true;
                ++FieldCount;
            }
        }
        return FieldCount;
    }

    /// <summary>
    /// Unlike the text form, this fixes scale at (1,1,1), turns looping off and sets the index to
    /// -1; the end effect id is taken only when it is positive, otherwise the earlier value stays.
    /// </summary>
    public override void Initialize(JnShowDataLayer layerData) {
        base.Initialize(layerData);
        if (layerData.m_EffectName == "0" || layerData.m_EffectName == string.Empty) {
            m_efPrefabName = string.Empty;
        } else {
            m_efPrefabName = layerData.m_EffectName;
        }
        m_isUsingPrefab = layerData.m_isUsingPrefab;
        m_ePrefabPath = layerData.m_PrefabName;
        m_efPrefabIdx = -1;
        m_posOffset = layerData.m_Offset;
        m_rotateOffset = layerData.m_Rotation;
        m_scaleOffset = new Vector3(1, 1, 1);
        m_attachPoint = layerData.m_BindingName;
        m_bLoops = false;
        m_usingParentDir = layerData.m_isFollowDir;
        m_isFlyToTarget = layerData.m_isFlyToTarget;
        m_isBulletForView = layerData.m_isBulletForView;
        m_isSolidTarget = layerData.m_isUsingDandao;
        m_isTempAttach = layerData.m_isInitAttach;
        m_flySpeed = layerData.m_tempFlySpeed;
        m_isUsingSoldierScale = layerData.m_isUsingSoldierScale;

        if (layerData.m_EndingShow > 0) {
            m_endFlyEffectPrefabID = layerData.m_EndingShow;
        }
    }



    public override void OnEnterShow() {
        TotemTools.ProfilerBeginSample("Effect layer OnEnterShow");
        base.OnEnterShow();

        // Attached placement needs both a binding name and a game object on the show; otherwise
        // the else branch places the effect in world space.
        if (m_attachPoint.Length > 0
               && m_Show.gameobject != null) {
            Transform attachnode = m_Show.gameobject.transform;
            // "#" means the root transform itself, and a child name that cannot be found also
            // falls back to the root.
            if (m_attachPoint != "#") {
                attachnode = Factory.FindChild(m_Show.gameobject.transform, m_attachPoint);
            }

            if (attachnode == null) {
                attachnode = m_Show.gameobject.transform;
            }
            if (attachnode) {
                if (m_isUsingPrefab) {
                    if (m_Show.IsEditorView == true) {
                        // Prefab paths load through the editor asset path only in the editor view.
                        // Otherwise an error is logged and an empty GameObject is used instead.
                        UnityEngine.Object efobject = Resources.LoadAssetAtPath(m_ePrefabPath, typeof(GameObject));
                        if (efobject != null) {
                            m_efObject = (GameObject)GameObject.Instantiate(efobject, Vector3.zero, Quaternion.identity);
                        } else {
                            m_efObject = new GameObject();
                        }
                    } else {
                        HLog.LogError("Jnshow data export as middle version!!");
                        m_efObject = new GameObject();
                    }
                } else if (m_efPrefabName.Length > 0) {
                    FXAssetsTemplate t = GameConf.Conf2Instance.GetFXAssetsTemplateByName(m_efPrefabName);
                    if (t != null) {
                        // With effects turned off, an empty GameObject stands in so the
                        // positioning steps below still have an object to work on.
                        if (m_SHOW_EFFECT != true) {
                            m_efObject = new GameObject();
                        } else {
                            // A cached particle is reused and reactivated before anything is
                            // loaded from the template's package.
                            m_efObject = ResManager.Instance.GetCachedParticle(m_efPrefabName);
                            if (m_efObject != null) {
                                m_efObject.SetActive(true);
                            } else {
                                UnityEngine.Object efobject = ResManager.Instance.Load(t.PackageName, m_efPrefabName);
                                if (efobject == null || m_SHOW_EFFECT != true) {
                                    m_efObject = new GameObject();
                                } else {
                                    m_efObject = (GameObject)GameObject.Instantiate(efobject, Vector3.zero, Quaternion.identity);
                                }
                            }
                        }
                    } else {
                        // No template for the name gives an empty placeholder object.
                        m_efObject = new GameObject();
                    }
                } else {
                    m_efObject = new GameObject();
                }

                m_efObject.tag = "JnShow";
                // Parenting comes before the offset so that m_posOffset is local to the attach
                // node.
                m_efObject.transform.parent = attachnode;
                m_efObject.transform.localPosition = m_posOffset;

                if (m_usingParentDir && m_Show.gameobject != null) {
                    // Multiplying by the z scale flips a mirrored soldier's direction; for example
                    // a localScale.z of -1 makes the effect face opposite to the soldier.
                    m_efObject.transform.forward = m_Show.gameobject.transform.forward * m_Show.gameobject.transform.localScale.z;
                }

                // Shows that are not player skills get an extra -90 degree turn about Y, and the
                // rotation offset is then added on top of the resulting local angles.
                if (m_Show.IsPlayerJiNeng == false)
                    m_efObject.transform.Rotate(0, -90, 0);
                m_efObject.transform.localEulerAngles = m_efObject.transform.localEulerAngles + m_rotateOffset;

                if (m_isUsingSoldierScale && m_SHOW_EFFECT == true) {
                    if (m_efObject != null && m_Show.soldierController != null) {
                        SoldierController soldier = m_Show.soldierController;
                        ParticleEmitter[] emitters = m_efObject.GetComponentsInChildren<ParticleEmitter>();
                        if (soldier)
                        {
                            foreach (ParticleEmitter emitter in emitters) {
                                // Particle sizes scale by half the soldier's body width; for
                                // example a width of 4 doubles them and a width of 1 halves them.
                                emitter.minSize *= soldier.Attribute.width_body / 2.0f;
                                emitter.maxSize *= soldier.Attribute.width_body / 2.0f;
                            }
                        }
                    }
                }

                if (m_isTempAttach || m_isFlyToTarget) {
                    // Setting the parent to null keeps the current world placement, so temporary
                    // and flying effects start at the node but no longer follow it.
                    m_efObject.transform.parent = null;
                }
            }
        } else {
            if (m_isUsingPrefab) {
                // Unlike the attached branch, this loads the asset path without checking the
                // editor view.
                UnityEngine.Object efobject = Resources.LoadAssetAtPath(m_ePrefabPath, typeof(GameObject));
                if (efobject != null) {
                    m_efObject = (GameObject)GameObject.Instantiate(efobject, Vector3.zero, Quaternion.identity);
                } else {
                    m_efObject = new GameObject();
                }
            } else if (m_efPrefabName.Length > 0 && m_SHOW_EFFECT == true) {
                FXAssetsTemplate t = GameConf.Conf2Instance.GetFXAssetsTemplateByName(m_efPrefabName);
                if (t != null) {
                    UnityEngine.Object efobject = ResManager.Instance.Load(t.PackageName, m_efPrefabName);
                    if (efobject != null) {
                        m_efObject = (GameObject)GameObject.Instantiate(efobject, Vector3.zero, Quaternion.identity);
                    } else {
                        m_efObject = new GameObject();
                    }
                } else {
                    m_efObject = new GameObject();
                }
            } else {
                m_efObject = new GameObject();
            }

            if (m_efObject) {
                m_efObject.tag = "JnShow";
                // World position from the layer's target position, which JnShow.TargetPosition
                // pushes into every layer, plus the offset.
                m_efObject.transform.position = m_targetPosition + m_posOffset;

                if (m_usingParentDir && m_Show.gameobject != null) {
                    m_efObject.transform.forward = m_Show.gameobject.transform.forward * m_Show.gameobject.transform.localScale.z;
                }
                if (m_Show.IsPlayerJiNeng == false)
                    m_efObject.transform.Rotate(0, -90, 0);
                m_efObject.transform.localEulerAngles = m_efObject.transform.localEulerAngles + m_rotateOffset;

                if (m_isUsingSoldierScale && m_efObject != null && m_Show.soldierController != null && m_SHOW_EFFECT == true) {
                    SoldierController soldier = m_Show.soldierController;
                    ParticleEmitter[] emitters = m_efObject.GetComponentsInChildren<ParticleEmitter>();
                    if (soldier) {
                        foreach (ParticleEmitter emitter in emitters) {
                            emitter.minSize *= soldier.Attribute.width_body / 2.0f;
                            emitter.maxSize *= soldier.Attribute.width_body / 2.0f;
                        }
                    }
                }
            }
        }

        if (m_isFlyToTarget) {
            // Only a non-positive speed is defaulted; for example -1 becomes 20, or 10 when
            // m_isSolidTarget is set.
            if (m_flySpeed <= 0) {
                m_flySpeed = 20;

                if (m_isSolidTarget) {
                    m_flySpeed = 10;
                }
            }

            // The first non-null target's bullet gets the layer's own effect object, and each
            // later target gets a clone at the same position; three targets therefore use the
            // original and two clones.
            bool bFirst = false;
            foreach (GameObject obj in m_Show.TargetObjectList) {
                if (obj == null)
                    continue;

                GameObject bulletObj = new GameObject();
                BulletController controller = bulletObj.AddComponent<BulletController>();

                if (m_isSolidTarget) {
                    // Solid-target flight uses an initial speed m_hV0 together with
                    // m_isUsingDandao, and other flight uses Speed.
                    controller.m_hV0 = m_flySpeed;
                } else {
                    controller.Speed = m_flySpeed;
                }

                controller.tag = "Bullet";
                // View-only bullets skip the skill assignment; any other bullet reads it from the
                // show's AttackTrick, so that must be set, and Owner needs the show's soldier
                // controller.
                controller.IsForView = m_Show.IsEditorView || m_isBulletForView;

                if (bFirst == true) {
                    GameObject bulletfx = (GameObject)GameObject.Instantiate(m_efObject);
                    bulletfx.transform.position = m_efObject.transform.position;
                    controller.EffectObject = bulletfx;
                } else {
                    controller.EffectObject = m_efObject;
                    bFirst = true;
                }

                if (controller.IsForView == false) {
                    controller.JiNeng = m_Show.AttackTrick.m_Jineng;
                }

                controller.Owner = m_Show.soldierController.gameObject;
                controller.TargetObject = obj;

                if (obj == null) {
                    HLog.LogWarning("obj == null");
                }

                controller.EndEffectID = m_endFlyEffectPrefabID;

                if (m_isSolidTarget) {
                    controller.m_isUsingDandao = true;
                }
            }

            // Once a bullet owns the effect object, the layer drops its reference.
            // OnLeaveShow, Destroy and the show's Visible setter then leave them alone.
            if (bFirst)
                m_efObject = null;
        } else if (m_Show.soldierController != null) {
            SoldierController soldier = m_Show.soldierController;
            if (soldier != null) {

                // An invisible soldier hides the effect's own renderer and every renderer under
                // it.
                if (soldier.Visable == false) {
                    if (m_efObject.renderer != null) {
                        m_efObject.renderer.enabled = false;
                    }
                    Renderer[] renderers = m_efObject.GetComponentsInChildren<Renderer>();
                    foreach (Renderer r in renderers) {
                        r.enabled = false;
                    }
                }
            }
        }

        // Applies a hidden show to an effect created after Visible was switched off, since the
        // Visible setter only reaches objects that already exist.
        if (m_Show.Visible == false && m_efObject != null) {
            Renderer[] renderers = m_efObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers) {
                r.enabled = m_Show.Visible;
            }
        }
        TotemTools.ProfilerEndSample();
    }

    public override void OnLeaveShow() {
        base.OnLeaveShow();

        if (m_efObject != null) {
            // The object is detached before Destroy, which Unity carries out at the end of the
            // frame, so it leaves the attach node's hierarchy at once.
            m_efObject.transform.parent = null;
            GameObject.Destroy(m_efObject);
        }
    }
}
