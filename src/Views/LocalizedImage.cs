/*
 * A MonoBehaviour whose only method, Awake, has an empty body.
 */
using UnityEngine;

namespace President.Views
{
    public class LocalizedImage : MonoBehaviour
    {
        void Awake()
        {
            
        }
    }
}
