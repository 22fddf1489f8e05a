// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled; toggling a script sends OnEnable/OnDisable.
namespace UnityEngine;

/// <summary>A component with an enabled switch.</summary>
public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled != value)
            {
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    EngineHost.Sync(mb);
                }
            }
        }
    }
}
