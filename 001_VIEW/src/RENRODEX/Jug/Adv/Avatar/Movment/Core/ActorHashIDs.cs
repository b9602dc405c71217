/*
 * Holds Animator name hashes for states, parameters, tags and transitions, computed once with
 * Animator.StringToHash, so the animation code sets parameters and compares states by int.
 * GenerateNames builds a reverse table from hash to field name by reflection, which GetNameByHash
 * uses for readable log text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core
{
    public class ActorHashIDs
    {
        /// <summary>
        /// State hashes use the layer-qualified path, matching AnimatorStateInfo.fullPathHash
        /// rather than the short name hash.
        /// </summary>
        public static int raiseHandState = Animator.StringToHash("RaiseHand.Wave_Left");
        public static int jumpState = Animator.StringToHash("AirTree.JumpTree");
        public static int landState = Animator.StringToHash("AirTree.LandM");
        public static int locomotionState = Animator.StringToHash("Base.Locomotion");
        public static int customTriggerState = Animator.StringToHash("Base.CustomTriggeredAnimState");
        public static int customAmbientState = Animator.StringToHash("Base.CustomAmbientAnimState");

        /// <summary>
        /// Parameter hashes use the bare parameter name, as the Animator SetBool, SetFloat and
        /// SetTrigger overloads taking an int id expect.
        /// </summary>
        public static int raiseHandBool = Animator.StringToHash("RaiseHand");
        public static int jumpBool = Animator.StringToHash("Jump");
        public static int groundedBool = Animator.StringToHash("Grounded");
        public static int flyBool = Animator.StringToHash("Fly");
        public static int sitOnGroundBool = Animator.StringToHash("SitOnGround");
        public static int sitOnChairBool = Animator.StringToHash("SitOnChair");	
        public static int moveXFloat = Animator.StringToHash("MoveX");
        public static int moveYFloat = Animator.StringToHash("MoveY");
        public static int spinFloat = Animator.StringToHash("Spin");
        public static int footStepFloat = Animator.StringToHash("FootStep");

        public static int customAnimTrigger = Animator.StringToHash("CustomAnimTrigger");
        public static int customAnimAmbientBool = Animator.StringToHash("CustomAnimAmbient");

        public static int aerialTag = Animator.StringToHash("Aerial");
        public static int sittingTag = Animator.StringToHash("Sitting");
        public static int jumpTransition = Animator.StringToHash("JumpTransition");

        /// <summary>
        /// These are looked up against AnimatorTransitionInfo.fullPathHash when ActorAnimation logs
        /// a transition.
        /// </summary>
        public static int locomotionToAmbientTransition = Animator.StringToHash("Base.Locomotion -> Base.CustomAmbientAnimState");
        public static int ambientToLocomotionTransition = Animator.StringToHash("Base.CustomAmbientAnimState -> Base.Locomotion");
        public static int locomotionToTriggeredTransition = Animator.StringToHash("Base.Locomotion -> Base.CustomTriggeredAnimState");
        public static int triggeredToLocomotionTransition = Animator.StringToHash("Base.CustomTriggeredAnimState -> Base.Locomotion");
        public static int ambientToTriggeredTransition = Animator.StringToHash("Base.CustomAmbientAnimState -> Base.CustomTriggeredAnimState");
        
        private static Dictionary<int, string> namesByHash = new Dictionary<int, string>();
        
        public static void GenerateNames()
        {
            // GetFields with no flags returns only public fields, so the private namesByHash is
            // skipped and every field read is a static int; GetValue(null) works because they are
            // static.
            var fields = typeof(ActorHashIDs).GetFields();
            
            foreach (FieldInfo info in fields)
            {
                int key = (int)info.GetValue(null);
                // Calls from every actor's Start repeat harmlessly since existing hashes are kept;
                // if two names ever hashed alike, whichever field reflection lists first keeps the
                // entry, and that order is not guaranteed.
                if (!namesByHash.ContainsKey(key))
                {
                    namesByHash.Add(key, info.Name);
                }
            }
        }
        
        public static string GetNameByHash(int hash)
        {
            if (namesByHash.ContainsKey(hash))
            {
                return namesByHash[hash];
            }
            // Also returned for every hash before GenerateNames has run.
            return "[Unknown name]";
        }
    }
}
