/*
 * Component that only carries one inspector-set integer for other code to read.
 */
using UnityEngine;

public class IntParamHelper : MonoBehaviour
{

    public int num;
}
