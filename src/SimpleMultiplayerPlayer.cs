/*
 * Teleports to a random point with whole x and z from -75 to 74.
 */
using UnityEngine;

public class SimpleMultiplayerPlayer : MonoBehaviour
{
    public void OnTeleport()
    {
        transform.position = new Vector3(UnityEngine.Random.Range(-75, 75), 0.5f, UnityEngine.Random.Range(-75, 75));
    }
}
