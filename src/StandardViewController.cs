/*
 * MonoBehaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;


    public class StandardViewController : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }

    }
