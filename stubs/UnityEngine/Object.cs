/*
 * Stand-in for Unity's Object: names, Unity's null for destroyed objects, Instantiate (a whole
 * hierarchy with its serialized fields, references inside the clone remapped), Destroy at the end
 * of the frame, DontDestroyOnLoad and FindObjectOfType over the loaded scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Uses the runtime's identity hash, which can repeat for distinct objects, whereas Unity
        /// gives each object its own unique instance ID.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return GetInstanceID(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) World.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in World.ActiveObjects())
            {
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    /// <summary>
    /// Copies a hierarchy as Unity's Instantiate does: public and [SerializeField] fields are
    /// copied, [Serializable] classes, arrays and lists deeply, and any reference to an object of
    /// the copied hierarchy is pointed at its copy.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                return CopyAsset(original);
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
            if (source.isAsset)
            {
                copy.transform.localScale = source.transform.localScale;
            }
            else if (!position.HasValue)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localScale = source.transform.lossyScale;
            }
            World.AddToWorld(copy);
            return map[original];
        }

        /// <summary>Copies a tree without adding it to the world, as the view loader places prefabs.</summary>
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = CopyObjects(source, null, map);
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            return copy;
        }

        private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfField = source.activeSelfField;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            if (parent != null) go.transform.AttachDetached(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = go.AttachComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        private static Object CopyAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object)
                 && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                if (IsSerialized(f.FieldType)) f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
        }

        /// <summary>Unity keeps a field's constructed value where its type is not serialized.</summary>
        internal static bool IsSerialized(Type type)
        {
            if (type.IsArray) return IsSerialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialized(type.GetGenericArguments()[0]);
            // Counts a field declared as object, and arrays or lists nested in one another, as
            // serialized, though Unity serializes neither and keeps such a field's constructed
            // value in a clone; here the value goes through CopyValue, which gives null for an
            // instance of a non-serializable class.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(object) || typeof(Object).IsAssignableFrom(type)
                || (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
                || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Past ten nested levels the value is handed back uncopied, so clone and original
            // share it; Unity's serializer has a depth limit of 10 and serializes nothing deeper.
            if (value == null || depth > 10) return value;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // A struct comes back as a boxed copy with its fields untouched, so an Object
            // reference inside a [Serializable] struct keeps pointing at the original tree, where
            // Unity would point it at the clone.
            if (type.IsValueType) return value;
            if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerializedFields(type))
                    if (IsSerialized(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return null;
        }
    }
}
