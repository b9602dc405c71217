// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // A script on a controller's state: it hears each frame the state plays and the state's end.
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // What a controller asset holds is given when it is made: its clips, and the states its triggers
    // start (on the first layer), with their behaviours.
    public class RuntimeAnimatorController : Object
    {
        private readonly AnimationClip[] clips;
        private readonly Dictionary<int, int> triggeredStates = new Dictionary<int, int>();
        private readonly Dictionary<int, StateMachineBehaviour[]> behaviours = new Dictionary<int, StateMachineBehaviour[]>();

        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            this.clips = clips;
        }

        public virtual AnimationClip[] animationClips { get { return clips; } }

        public void AddTriggeredState(string trigger, string state, params StateMachineBehaviour[] stateBehaviours)
        {
            triggeredStates[Animator.StringToHash(trigger)] = Animator.StringToHash(state);
            behaviours[Animator.StringToHash(state)] = stateBehaviours;
        }

        internal virtual bool TriggeredState(int trigger, out int state)
        {
            return triggeredStates.TryGetValue(trigger, out state);
        }

        internal virtual StateMachineBehaviour[] BehavioursOf(int state)
        {
            StateMachineBehaviour[] found;
            return behaviours.TryGetValue(state, out found) ? found : new StateMachineBehaviour[0];
        }
    }

    // Keeps the clips put in place of the controller's own ones, by the replaced clip's name.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        internal override bool TriggeredState(int trigger, out int state)
        {
            state = 0;
            return runtimeAnimatorController != null && runtimeAnimatorController.TriggeredState(trigger, out state);
        }

        internal override StateMachineBehaviour[] BehavioursOf(int state)
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.BehavioursOf(state) : new StateMachineBehaviour[0];
        }

        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip clip;
                return overrides.TryGetValue(name, out clip) ? clip : null;
            }
            set { overrides[name] = value; }
        }

        internal override void OnCopied()
        {
            overrides = new Dictionary<string, AnimationClip>(overrides);
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public struct AnimatorTransitionInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    // Nothing is animated: the animator keeps its parameters and the state each layer was last told
    // to play. A state lasts one second; its time runs with game time (and with Update) at the
    // animator's speed.
    public class Animator : Behaviour
    {
        private sealed class LayerState
        {
            public int hash;
            public float startNormalizedTime;
            public float startGameTime;
            public float extraTime;
        }

        private const float StateLength = 1f;
        private static readonly List<Animator> withBehaviours = new List<Animator>();

        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public int layerCount { get { return Math.Max(1, layers.Count); } }

        // No root motion: animation moves nothing.
        public Vector3 velocity { get { return Vector3.zero; } }
        public Vector3 angularVelocity { get { return Vector3.zero; } }

        // The name's hash as the engine makes it (CRC-32 of the UTF-8 bytes).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }

        // Moves toward the value, reaching it over dampTime.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            float t = dampTime <= 0f ? 1f : Mathf.Clamp01(deltaTime / dampTime);
            floats[id] = current + (value - current) * t;
        }

        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

        // A trigger the controller names starts its state.
        public void SetTrigger(int id)
        {
            int state;
            if (runtimeAnimatorController != null && runtimeAnimatorController.TriggeredState(id, out state))
            {
                Play(state, 0, 0f);
                return;
            }
            bools[id] = true;
        }

        // The state left is told it ended.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            LayerState left;
            if (layers.TryGetValue(layer, out left) && left.hash != stateNameHash)
            {
                AnimatorStateInfo info = GetCurrentAnimatorStateInfo(layer);
                layers.Remove(layer);
                foreach (StateMachineBehaviour behaviour in Behaviours(left.hash)) behaviour.OnStateExit(this, info, layer);
            }
            if (Behaviours(stateNameHash).Length > 0 && !withBehaviours.Contains(this)) withBehaviours.Add(this);
            LayerState state = new LayerState();
            state.hash = stateNameHash;
            state.startNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            state.startGameTime = Time.time;
            layers[layer] = state;
        }

        public void Play(string stateName) { Play(StringToHash(stateName), 0, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }

        // No blending: the state starts at once.
        public void CrossFade(int stateNameHash, float normalizedTransitionDuration) { Play(stateNameHash, 0, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            LayerState state;
            if (layers.TryGetValue(layerIndex, out state))
            {
                info.fullPathHash = state.hash;
                info.normalizedTime = state.startNormalizedTime + ((Time.time - state.startGameTime) * speed + state.extraTime) / StateLength;
            }
            return info;
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

        // A copy made by Instantiate gets its own parameters and states.
        internal override void OnCopied()
        {
            floats = new Dictionary<int, float>(floats);
            bools = new Dictionary<int, bool>(bools);
            Dictionary<int, LayerState> copied = new Dictionary<int, LayerState>();
            foreach (KeyValuePair<int, LayerState> pair in layers)
            {
                LayerState state = new LayerState();
                state.hash = pair.Value.hash;
                state.startNormalizedTime = pair.Value.startNormalizedTime;
                state.startGameTime = pair.Value.startGameTime;
                state.extraTime = pair.Value.extraTime;
                copied[pair.Key] = state;
            }
            layers = copied;
        }

        private StateMachineBehaviour[] Behaviours(int state)
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.BehavioursOf(state) : new StateMachineBehaviour[0];
        }

        // Each frame, after the scripts' Update, the behaviours of the states that play hear it.
        internal static void StepAll()
        {
            foreach (Animator animator in withBehaviours.ToArray())
            {
                if (animator == null)
                {
                    withBehaviours.Remove(animator);
                    continue;
                }
                if (!animator.isActiveAndEnabled) continue;
                foreach (KeyValuePair<int, LayerState> layer in new List<KeyValuePair<int, LayerState>>(animator.layers))
                {
                    foreach (StateMachineBehaviour behaviour in animator.Behaviours(layer.Value.hash))
                    {
                        behaviour.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(layer.Key), layer.Key);
                    }
                }
            }
        }

        // Moves every layer's state on by deltaTime (beyond the game time that has passed).
        public void Update(float deltaTime)
        {
            foreach (LayerState state in layers.Values) state.extraTime += deltaTime * speed;
        }
    }
}
