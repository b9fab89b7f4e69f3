// Stand-in for Unity's Addressables: assets the host registers under keys, copied with Object.Instantiate. As in the
// real package, an operation finishes on a later frame, never inside the call, and Completed fires then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        public readonly GameObject Asset;

        public AssetReference(GameObject prefab)
        {
            Asset = prefab;
        }

        public AsyncOperationHandle<GameObject> InstantiateAsync(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            return new AsyncOperationHandle<GameObject>(() =>
            {
                GameObject copy = Object.Instantiate(Asset);
                copy.transform.SetParent(parent);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                return copy;
            });
        }

        public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null, bool instantiateInWorldSpace = false)
        {
            return new AsyncOperationHandle<GameObject>(() =>
            {
                GameObject copy = Object.Instantiate(Asset);
                copy.transform.SetParent(parent, instantiateInWorldSpace);
                return copy;
            });
        }
    }

    public static class Addressables
    {
        public enum MergeMode
        {
            None,
            UseFirst
        }

        /// <summary>The assets the host registers, by key (a label such as "MapPrefab").</summary>
        public static readonly Dictionary<object, List<Object>> Registry = new Dictionary<object, List<Object>>();

        /// <summary>The assets of the first key that has any, as UseFirst merges them.</summary>
        public static AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(IEnumerable keys, Action<T> callback, MergeMode mode)
        {
            return new AsyncOperationHandle<IList<T>>(() =>
            {
                List<Object> found = keys.Cast<object>().Select(k => Registry.TryGetValue(k, out List<Object> a) ? a : null).FirstOrDefault(a => a != null && a.Count > 0);
                IList<T> result = (found ?? new List<Object>()).OfType<T>().ToList();
                foreach (T asset in result)
                {
                    callback?.Invoke(asset);
                }
                return result;
            });
        }

        public static bool ReleaseInstance(GameObject instance)
        {
            Object.Destroy(instance);
            return true;
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>An operation that the frame loop finishes; `yield return` on it waits until it has.</summary>
    public class AsyncOperationHandle<T> : IEnumerator
    {
        public T Result { get; private set; }
        public bool IsDone { get; private set; }
        public event Action<AsyncOperationHandle<T>> Completed;

        internal AsyncOperationHandle(Func<T> work)
        {
            World.Later(() =>
            {
                Result = work();
                IsDone = true;
                Completed?.Invoke(this);
            });
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !IsDone;

        void IEnumerator.Reset()
        {
        }
    }
}
