/*
 * On each enable, waits 0.1 seconds and then sets the assigned Scrollbar's value to 1.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class StartFixed : MonoBehaviour
{
    public Scrollbar Scrollbar;

    public void OnEnable()
    {
        StartCoroutine("SetToOne");
    }


    public IEnumerator SetToOne()
    {
        yield return new WaitForSeconds(0.1f);
        Scrollbar.value = 1f;
    }

}
