/*
 * Tests the battle code without the frame loop: each test builds its objects directly, as game
 * objects with added components, hand-filled templates or a fresh Conf, and moves time only
 * through explicit calls and elapsed values. The path test and the state machine test set static
 * shared state, GirdManager.Mgr and GameConf.Instance. The xUnit collection EngineLoop keeps these
 * tests from running in parallel with other tests of that collection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Rules the battle rests on, through the battle's own classes: the grid's A* path, the route graph the
    // soldiers walk, the soldier state machine's events, the strategy AI's template merge, a buff's effect
    // on the attack, and the skill show's clock.
    [Collection("EngineLoop")]
    public class BattleTests
    {
        // A 10 x 6 grid of 1-unit cells; the cells of column 4 are blocked except the last two rows.
        static GirdManager MakeGridWithWall()
        {
            GirdManager grid = new GameObject("grid").AddComponent<GirdManager>();
            grid.mWidth = 10;
            grid.mHeight = 6;
            grid.cellWidth = 1;
            // Comes after the three size fields and before the loop below, which reads m_arrGirds
            // and XCount as this call leaves them.
            grid.RefreshBaseInfo();
            for (int z = 0; z < 4; z++)
            {
                // Row-major index: with ten columns, row 2 gives 2 * 10 + 4 = 24, the column 4
                // cell of that row.
                Gird cell = grid.m_arrGirds[z * grid.XCount + 4];
                cell.IsBlock = true;
                grid.m_arrGirds[cell.Index] = cell;
            }
            // The path test hands this grid to SeekPathController by no other means than this
            // static field.
            GirdManager.Mgr = grid;
            return grid;
        }

        [Fact]
        public void AStarSeekPath_GoesAroundTheWall_ThroughTheOnlyGap_ByNeighbouringFreeSteps()
        {
            GirdManager grid = MakeGridWithWall();
            SeekPathController seek = new GameObject("soldier").AddComponent<SeekPathController>();
            SoldierAttribute att = new SoldierAttribute();
            att.width_body = 2;                              // half width 1: a cross line stands on 2 x 2 cells
            seek.RefreshSoliderAtt(att);
            seek.CastToCrossLine(new Point(2, 2));
            seek.CastInfoToGird2();

            // Start (2, 2) and goal (8, 2) lie on row 2 on either side of column 4, so the
            // straight way is blocked.
            ArrayList path = seek.AStarSeekPath(2, 2, 8, 2, 0);

            Assert.NotNull(path);
            Point prev = new Point(2, 2);
            bool throughGap = false;
            foreach (Point p in path)
            {
                Assert.True(Mathf.Abs(p.x - prev.x) <= 1 && Mathf.Abs(p.y - prev.y) <= 1);
                Assert.True(grid.canMoveOnCrossLine(p.x, p.y, 1));
                throughGap |= (p.x == 5 && p.y == 5);         // (5,5) stands on cells x 4..5, z 4..5: the gap
                prev = p;
            }
            // Steps move x by at most 1, so some point has x = 4 and some x = 5; either covers
            // column 4, whose only free cells are rows 4 and 5, which forces y = 5, so (5, 5) must
            // appear.
            Assert.True(throughGap);
            // The end only has to lie within one cell of (8, 2) on each axis, so the path may stop
            // beside the goal.
            Assert.True(Mathf.Abs(prev.x - 8) <= 1 && Mathf.Abs(prev.y - 2) <= 1);
        }

        /// <summary>
        /// Builds a bare node whose data holds only its ID; the caller links children through
        /// m_arrChildren.
        /// </summary>
        static PathNodeController Node(int id)
        {
            PathNodeController node = new GameObject("PathNode-" + id).AddComponent<PathNodeController>();
            node.m_pathNodeData = new PathNode();
            node.m_pathNodeData.m_iNodeID = id;
            return node;
        }

        [Fact]
        public void RouteGraph_Party1WalksFromStartToAnEnd_Party0BornThereWalksBack()
        {
            GirdManager grid = new GameObject("grid").AddComponent<GirdManager>();
            PathNodeController n1 = Node(1), n2 = Node(2), n3 = Node(3), n4 = Node(4);
            n1.m_arrChildren.Add(n2);
            n2.m_arrChildren.Add(n3);                         // a fork: 2 leads to 3 or 4
            n2.m_arrChildren.Add(n4);
            grid.m_arrStartNodesController.Add(n1);
            // Runs after all links exist; the assert below expects it to find both leaves, 3 and
            // 4, as end nodes from the one start node.
            grid.refreshPathNode();

            Assert.Equal(2, grid.m_arrEndNodesController.Count);
            Assert.Same(n4, grid.GetBornNode(2, 1, 0));          // party 0 is born at the end nodes, by seat
            Assert.Same(n1, grid.GetBornNode(2, 1, 1));          // party 1 at the start nodes
            Assert.Same(n3, grid.GetPathEndNode(1, 1, 1));       // a seat takes the first branch by default
            Assert.Same(n2, grid.GetNextNode(0, 0, 4));          // party 0 walks back to the parents
            Assert.Same(n1, grid.GetPathEndNode(0, 0, 4));
            // The two calls differ only in their last two arguments, swapped, so the check has a
            // direction: one order holds and the reverse does not.
            Assert.True(grid.CanMoveToNodeFrom(1, 1, 1, 4));
            Assert.False(grid.CanMoveToNodeFrom(1, 1, 4, 1));
            Assert.Same(n4, grid.GetNodeByID(4));
        }

        [Fact]
        public void SoldierStateMachine_FollowsTheConfiguredTransitions_ForTheBattleEvents()
        {
            // The states come from a newly made Conf, so the test uses whatever state table a
            // fresh Conf holds rather than loaded data.
            Conf conf = ScriptableObject.CreateInstance<Conf>();
            StateMachine machine = new StateMachine();
            foreach (StateUnit su in conf.SoldierStateUnits)
            {
                machine.addStateUnit(new StateUnit(su, machine));
            }
            Conf before = GameConf.Instance;
            GameConf.Instance = conf;                        // Start takes the transition table from it
            // The finally puts the previous config back even if Start throws, so this Conf is in
            // place only for the call that needs it.
            try
            {
                machine.Start("PATROL", null);
            }
            finally
            {
                GameConf.Instance = before;
            }

            EVENT_AttackTarget attack = new EVENT_AttackTarget();
            attack.m_iTargetType = TargetType.Enemy;
            // The current state is read right after each push with no update between, so every
            // event here is expected to switch states at once.
            machine.pushEvent(attack);
            Assert.Equal("ATTACK_TARGET", machine.getCurrentState().m_strStateName);
            Assert.Same(attack, machine.getCurrentState().GetForceEvent());

            SEvent targetDie = new SEvent();
            targetDie.ID = SEvent.AttackTargetDie;
            machine.pushEvent(targetDie);
            Assert.Equal("PATROL", machine.getCurrentState().m_strStateName);

            SEvent toHq = new SEvent();
            toHq.ID = SEvent.AttackHeadquarter;
            machine.pushEvent(toHq);
            Assert.Equal("ATTACK_HEADQUARTER", machine.getCurrentState().m_strStateName);

            SEvent killed = new SEvent();
            killed.ID = SEvent.KillDie;
            machine.pushEvent(killed);
            Assert.Equal("DIE", machine.getCurrentState().m_strStateName);

            // A looping state with two actions runs both again on each pass.
            StateUnit loop = new StateUnit(new string[] { "NAME = LOOP", "DURATION = -1" });
            StateAction first = new StateAction(new string[] { "TYPE = A", "DURATION = 0" });
            StateAction second = new StateAction(new string[] { "TYPE = B", "DURATION = 0" });
            loop.AddStateAction(first);
            loop.AddStateAction(second);
            loop.Start(null, null);
            for (int i = 0; i < 4; i++)
            {
                loop.Update(0.1);                            // start first, next, start second, wrap
            }
            // Four updates end on the wrap, which has reset both actions, so first reads as not
            // started; the fifth begins the next pass and starts it again.
            Assert.False(first.isStarted);
            loop.Update(0.1);
            Assert.True(first.isStarted);
        }

        [Fact]
        public void ComplexAITemplateFctory_AddsTheExtraStrategiesIntoFreeSlots_AndLeavesTheBaseTemplate()
        {
            ComplexAITemplate baseAI = new ComplexAITemplate();
            baseAI.m_iID = 10001;
            baseAI.m_CeLueExecuteID = new int[] { 7, 0, 0 };
            baseAI.m_OnMessageID = new int[] { 101, 0 };
            ComplexAITemplate extra = new ComplexAITemplate();
            extra.m_CeLueExecuteID = new int[] { 0, 9 };
            extra.m_OnMessageID = new int[] { 102 };

            // The asserts below also check the inputs, so the merge must leave the base template's
            // arrays as they were.
            ComplexAITemplate merged = CeLueMachine.ComplexAITemplateFctory(baseAI, extra, null);

            // Zeros in extra are skipped and each other value takes the first free (zero) slot: 9
            // goes into {7, 0, 0} to give {7, 9, 0}, and 102 fills the 0 of {101, 0}.
            Assert.Equal(new int[] { 7, 9, 0 }, merged.m_CeLueExecuteID);
            Assert.Equal(new int[] { 101, 102 }, merged.m_OnMessageID);
            Assert.Equal(10001, merged.m_iID);
            Assert.Equal(new int[] { 7, 0, 0 }, baseAI.m_CeLueExecuteID);
            Assert.Equal(new int[] { 101, 0 }, baseAI.m_OnMessageID);
        }

        static JnBuffTemplate.BuffEffect Effect(JnBuffEffectType type, ParamDataType dingyi, int value, float totalTime)
        {
            JnBuffTemplate.BuffEffect effect = new JnBuffTemplate.BuffEffect();
            effect.type = type;
            effect.dingyiType = dingyi;
            effect.effectParams = new int[] { value, 0 };
            effect.totalTime = totalTime;
            return effect;
        }

        [Fact]
        public void AttackBuff_PercentRaisesAndFixedLowersTheAttack_UntilEachEffectRunsOut()
        {
            JnBuffTemplate template = new JnBuffTemplate();
            template.Buffs = new JnBuffTemplate.BuffEffect[]
            {
                Effect(JnBuffEffectType.jiaGongJi, ParamDataType.BaiFenBi, 20, 3f),    // +20 % for 3 s
                Effect(JnBuffEffectType.jianGongJi, ParamDataType.guDingZhi, 5, 1f),   // -5 for 1 s
            };
            Buff buff = new Buff(new BuffManager(), template, null, 0, 0, 0, AttackType.NearAttack, null);
            buff.Start();

            // 100 plus 20 % of 100 minus 5 gives 115; taking the 5 off before the percent would
            // give 95 * 1.2 = 114.
            Assert.Equal(115.0, buff.caculateValue(100f, JnBuffEffectType.jiaGongJi, JnBuffEffectType.jianGongJi), 3);
            // 1.5 s outlasts the 1 s fixed effect but not the 3 s one: 100 * 1.2 = 120.
            buff.Update(1.5f);
            Assert.Equal(120.0, buff.caculateValue(100f, JnBuffEffectType.jiaGongJi, JnBuffEffectType.jianGongJi), 3);
            // Now 3.5 s in all, past the 3 s effect too, so the buff ends and the value is back to
            // 100.
            buff.Update(2f);
            Assert.True(buff.IsEnd);
            Assert.Equal(100.0, buff.caculateValue(100f, JnBuffEffectType.jiaGongJi, JnBuffEffectType.jianGongJi), 3);
        }

        [Fact]
        public void SkillShow_ClosesAtItsCloseEvent_SoonerWithAFasterAttackSpeed()
        {
            float step = GlobalDef.UerFixedDeltaTime;
            // Closing at 4.5 steps puts the close between whole steps, so the clock passes it
            // instead of landing on it.
            JnShow normal = MakeShowClosingAt(step * 4.5f);
            JnShow fast = MakeShowClosingAt(step * 4.5f);

            for (int i = 0; i < 3; i++)
            {
                normal.FixedUpdate(1.0f);
                fast.FixedUpdate(2.0f);
            }
            // Taking each call as one step times its argument: three calls give 3 steps at 1,
            // short of 4.5, and 6 at 2, past it; two calls at 2 would reach only 4.
            Assert.False(normal.Stopped);
            Assert.True(fast.Stopped);

            // A fourth call brings the normal show to 4 steps, still short; the fifth reaches 5,
            // past 4.5.
            normal.FixedUpdate(1.0f);
            Assert.False(normal.Stopped);
            normal.FixedUpdate(1.0f);
            Assert.True(normal.Stopped);
        }

        /// <summary>
        /// Builds a show whose only layer is a Close event at fTime, started here so callers can
        /// step it at once.
        /// </summary>
        static JnShow MakeShowClosingAt(float fTime)
        {
            JnShowDataLayer close = new JnShowDataLayer(JnShowLayerType.eJSLT_Event);
            close.m_EventType = JnShowEventType.Close;
            close.m_StartTime = fTime;
            JnShow show = new JnShow();
            show.Initialize(new JnShowConfData(1, "test", close));
            show.Start();
            return show;
        }
    }
}
