// Stand-in for Stan's Assets' SA_InApps_EditorUIController: the editor's in-app purchase panel.
using UnityEngine;

/// <summary>The editor's purchase panel; Close removes it.</summary>
public class SA_InApps_EditorUIController : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
