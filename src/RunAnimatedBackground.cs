/*
 * On enable, looks up the Spine skeleton's slots, hides every slot named in slotsToHide and fades
 * in each slot named in slotsToCrossFade after a delay. A SkeletonGraphic's slots are used over a
 * SkeletonAnimation's when both are present. With neither, nothing happens.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class RunAnimatedBackground : MonoBehaviour {

    [SerializeField]
    string[] slotsToHide;

    [SerializeField]
    string[] slotsToCrossFade;

    void OnEnable() {

        ExposedList<Slot> slots = null;

        SkeletonAnimation SA = GetComponent<SkeletonAnimation>();

        if (SA != null) {
            slots = SA.Skeleton.Slots;
        }

        SkeletonGraphic SG = GetComponent<SkeletonGraphic>();

        if (SG != null) {
            slots = SG.Skeleton.Slots;
        }

        if (slots == null) {
            return;
        }

        slots.ForEach(slot => {

            for (int i = 0; i < slotsToHide.Length; i++) {
                if (slot.Data.Name.Equals(slotsToHide[i])) {
                    slot.A = 0;
                }
            }

            for (int i = 0; i < slotsToCrossFade.Length; i++) {
                if (slot.Data.Name.Equals(slotsToCrossFade[i])) {
                    slot.A = 0;
                    StartCoroutine(DisplayImage(slot));
                }
            }
        });
    }

    IEnumerator DisplayImage(Slot slot) {
        // After 3 seconds alpha rises by 0.05 every 0.1 seconds, about 20 steps or 2 seconds from
        // 0 to 1.
        yield return new WaitForSeconds(3f);

        while (slot.A < 1) {
            slot.A += 0.05f;
            yield return new WaitForSeconds(0.1f);
        }

    }


}
