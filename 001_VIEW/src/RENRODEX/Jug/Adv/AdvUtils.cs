using System.Reflection;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Small helpers shared by the adventure: engage zones for spawned items, and member-wise
    /// copies used by the movement and animation contexts' Merge methods.
    /// </summary>
    public static class AdvUtils
    {
        /// <summary>
        /// Gives the object a trigger box of the given size standing on its origin, and a kinematic
        /// Rigidbody so its trigger callbacks (ScriptItemView.OnTriggerEnter) fire when the player
        /// walks in.
        /// </summary>
        public static void AddEngageZone(GameObject go, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            box.center = new Vector3(0f, size.y * 0.5f, 0f);

            if (go.GetComponent<Rigidbody>() == null)
            {
                Rigidbody body = go.AddComponent<Rigidbody>();
                body.isKinematic = true;
            }
        }

        /// <summary>
        /// Copies every public instance property readable on source and writable on target, matched
        /// by name and assignable type.
        /// </summary>
        public static void CopyPropertiesTo<TSource, TTarget>(TSource source, TTarget target)
        {
            if (source == null || target == null)
            {
                return;
            }

            foreach (PropertyInfo from in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!from.CanRead || from.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                PropertyInfo to = target.GetType().GetProperty(from.Name, BindingFlags.Public | BindingFlags.Instance);
                if (to == null || !to.CanWrite || to.GetIndexParameters().Length > 0 || !to.PropertyType.IsAssignableFrom(from.PropertyType))
                {
                    continue;
                }
                to.SetValue(target, from.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Copies every public instance field of source to the target field of the same name and an
        /// assignable type.
        /// </summary>
        public static void CopyFieldsTo<TSource, TTarget>(TSource source, TTarget target)
        {
            if (source == null || target == null)
            {
                return;
            }

            foreach (FieldInfo from in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                FieldInfo to = target.GetType().GetField(from.Name, BindingFlags.Public | BindingFlags.Instance);
                if (to == null || to.IsInitOnly || !to.FieldType.IsAssignableFrom(from.FieldType))
                {
                    continue;
                }
                to.SetValue(target, from.GetValue(source));
            }
        }
    }
}
