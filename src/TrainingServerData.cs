/*
 * Unity component holding one training server's unique ID and IP, which SetServerValues sets
 * together.
 */
using UnityEngine;

public class TrainingServerData : MonoBehaviour
{
    public int uniqueServerID;
    public string IP;

    // Use this for initialization
    void Start()
    {

    }

    public void SetServerValues(int uniqueServerID, string IP)
    {
        this.uniqueServerID = uniqueServerID;
        this.IP = IP;
    }
}
