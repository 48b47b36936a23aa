/*
 * Inspector data only: a start direction and an updatePlayerPosition flag.
 */
using UnityEngine;
using ProBuilder2.Common;

public class SimulateController : MonoBehaviour
{
    public PhysicsSimulation.Direction startDirection;
    public bool updatePlayerPosition;
}
