// Stand-in for the Spine runtime (namespaces Spine, Spine.Unity): the types the code names, joined to the interfaces
// in src/Spine. Skeletons hold state only (alpha, slots); nothing is animated or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T> : List<T> { }

    public class Skeleton
    {
        public float a = 1;
        public ExposedList<Slot> Slots { get; private set; }

        public Skeleton() { Slots = new ExposedList<Slot>(); }
    }

    public class Slot
    {
        public float A { get; set; }
        public SlotData Data { get; private set; }

        public Slot(SlotData data) { Data = data; A = 1; }
    }

    public class SlotData
    {
        public string Name { get; private set; }

        public SlotData(string name) { Name = name; }
    }

    public class AnimationState { }
    public class AtlasPage { }
    public class Attachment { }
    public class VertexAttachment : Attachment { }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object { }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation, ISkeletonComponent, IAnimationStateComponent
    {
        [NonSerialized] public Skeleton skeleton = new Skeleton();
        public float timeScale = 1;

        public Skeleton Skeleton { get { return skeleton; } }
        /// <summary>
        /// Always null here; in Spine this returns the skeleton data asset assigned to the
        /// component.
        /// </summary>
        public SkeletonDataAsset SkeletonDataAsset { get { return null; } }
        public AnimationState AnimationState { get; private set; } = new AnimationState();

        /// <summary>
        /// Nothing here ever raises these events, whereas Spine raises them each time it updates
        /// the skeleton.
        /// </summary>
        public event UpdateBonesDelegate UpdateLocal, UpdateWorld, UpdateComplete;

        public void LateUpdate() { }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public Skeleton Skeleton { get; private set; } = new Skeleton();
    }
}
