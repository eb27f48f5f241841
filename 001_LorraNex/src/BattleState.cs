/*
 * Runs a singleton state machine for the battle flow, holding one ProgressBaseState at a time.
 * Awake publishes the instance and fills the id-to-type table, Start caches DataManager and
 * BattlePanel and then enters FreeState, and Update forwards each frame to the current state.
 * SetState calls OnDestroy on the old state before it builds the new one by reflection, passing
 * this BattleState as the constructor argument. Progress ids 1 to 6 select a state type, and any
 * other id, including Wait_Player_Ready, falls back to FreeState.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleState : MonoBehaviour
{
    /// <summary>
    /// The progress before any stage is known, as GameProgressStatus starts: the robot waits for
    /// the players.
    /// </summary>
    public const int Wait_Player_Ready = 0;

    static BattleState m_instance;
    public static BattleState Instance { get { return m_instance; } }

    public GameObject prefabReady;
    public GameObject prefabPreparing;
    public GameObject prefabSelfchecking;
    public GameObject prefabFreeze;
    public GameObject prefabFighting;
    public GameObject prefabResultPanel;
    
    public GameObject prefabVictory;
    public GameObject prefabFailed;
    public GameObject prefabTie;

    ProgressBaseState m_curState = null;

    Dictionary<int, System.Type> m_dic = new Dictionary<int, System.Type>();

    DataManager m_data;

    [HideInInspector] public BattlePanel battlePanel;

    private void Awake()
    {
        m_instance = this;
        InitTypes();
    }

    private void Start()
    {
        m_data = DataManager.Instance;
        battlePanel = GetComponent<BattlePanel>();

        SetState(typeof(FreeState));
    }
    private void Update()
    {
        if (m_curState != null)
            m_curState.Update();
    }

    void InitTypes()
    {
        m_dic.Add(1, typeof(FreeState));
        m_dic.Add(2, typeof(PrepareState));
        m_dic.Add(3, typeof(SelfcheckState));
        m_dic.Add(4, typeof(FreezeState));
        m_dic.Add(5, typeof(BattleFightingState));
        m_dic.Add(6, typeof(BattleValidateState));
    }

    public void SetState(System.Type _type)
    {
        if (m_curState != null)
        {
            m_curState.OnDestroy();
            m_curState = null;
        }
        // Activator needs each state type to have a constructor that takes a BattleState. A type
        // that is not a ProgressBaseState leaves m_curState null, and Update then skips it.
        m_curState = System.Activator.CreateInstance(_type, new object[] { this }) as ProgressBaseState;
    }

    public void SetState(int progress)
    {
        System.Type type = GetBattleType(progress);
        SetState(type);
    }

    public System.Type GetBattleType(int stateid)
    {
        if (m_dic.ContainsKey(stateid))
            return m_dic[stateid];
        else
            return typeof(FreeState);
    }
}
