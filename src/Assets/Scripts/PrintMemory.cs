/*
 * MonoBehaviour that calls Print at most once each time more than delta seconds, 0.5 by default,
 * have passed since the last call.
 */
using UnityEngine;

public class PrintMemory : MonoBehaviour
{
    float time;
    [SerializeField]
    float delta = 0.5f;

    void Update()
    {
        if (time + delta < Time.time)
        {
            Print();
            time = Time.time;
        }
    }

    void Print()
    {
    }
}
