// Stands in for the Unity engine's Addressables package: loads read the host's AssetTable and finish on a later frame.
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None = 0,
        Succeeded = 1,
        Failed = 2
    }

    public struct DownloadStatus
    {
        public long TotalBytes;
        public long DownloadedBytes;
        public bool IsDone;

        public float Percent
        {
            get { return TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : (IsDone ? 1f : 0f); }
        }
    }

    // The operation behind a handle.
    internal sealed class Operation
    {
        internal AsyncOperationStatus status;
        internal object result;
        internal bool isDone;
        internal bool released;
        internal long totalBytes;
        internal Exception exception;
        internal Action<object> completed;
        internal TaskCompletionSource<object> task;

        internal void Complete(AsyncOperationStatus status, object result)
        {
            this.status = status;
            this.result = result;
            isDone = true;
            Action<object> callbacks = completed;
            completed = null;
            if (callbacks != null)
            {
                callbacks(this);
            }
            if (task != null)
            {
                task.TrySetResult(result);
            }
        }

        internal void OnCompleted(Action<object> callback)
        {
            if (isDone)
            {
                callback(this);
            }
            else
            {
                completed += callback;
            }
        }
    }

    public struct AsyncOperationHandle : IEnumerator, IEquatable<AsyncOperationHandle>
    {
        internal Operation op;

        internal AsyncOperationHandle(Operation op)
        {
            this.op = op;
        }

        public bool IsValid()
        {
            return op != null && !op.released;
        }

        public bool IsDone
        {
            get { return !IsValid() || op.isDone; }
        }

        public AsyncOperationStatus Status
        {
            get { return IsValid() ? op.status : AsyncOperationStatus.None; }
        }

        public DownloadStatus GetDownloadStatus()
        {
            bool done = IsDone;
            long total = IsValid() ? op.totalBytes : 0L;
            // DownloadedBytes stays 0 until the operation ends and then equals TotalBytes, so
            // Percent jumps from 0 to 1 in one step; Addressables reports the bytes as they
            // arrive.
            return new DownloadStatus { TotalBytes = total, DownloadedBytes = done ? total : 0L, IsDone = done };
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone;
        }

        public void Reset()
        {
        }

        public bool Equals(AsyncOperationHandle other)
        {
            return op == other.op;
        }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
    {
        internal Operation op;

        internal AsyncOperationHandle(Operation op)
        {
            this.op = op;
        }

        private Operation Valid
        {
            get
            {
                if (!IsValid())
                {
                    throw new Exception("Attempting to use an invalid operation handle");
                }
                return op;
            }
        }

        public bool IsValid()
        {
            return op != null && !op.released;
        }

        public bool IsDone
        {
            get { return !IsValid() || op.isDone; }
        }

        public AsyncOperationStatus Status
        {
            get { return IsValid() ? op.status : AsyncOperationStatus.None; }
        }

        public TObject Result
        {
            get { return Valid.result is TObject t ? t : default(TObject); }
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                Operation o = Valid;
                o.OnCompleted(x => value(new AsyncOperationHandle<TObject>(o)));
            }
            // Removing a handler does nothing here, unlike Addressables, which unsubscribes it; a
            // handler added before still runs when the operation completes.
            remove
            {
            }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle)
        {
            return new AsyncOperationHandle(handle.op);
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone;
        }

        public void Reset()
        {
        }

        public bool Equals(AsyncOperationHandle<TObject> other)
        {
            return op == other.op;
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string InternalId { get; }

        string PrimaryKey { get; }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    // Only for the scripts' using directive.
    public struct SceneInstance
    {
    }
}

namespace UnityEngine.AddressableAssets
{
    /// <summary>A reference to an Addressables asset by GUID; the GUID is a key of the host's AssetTable.</summary>
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";
        [NonSerialized] private AsyncOperationHandle operation;

        public AssetReference()
        {
        }

        public AssetReference(string guid)
        {
            m_AssetGUID = guid;
        }

        public virtual object RuntimeKey
        {
            get { return m_AssetGUID; }
        }

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            if (operation.IsValid())
            {
                Debug.LogError("Attempting to load AssetReference that has already been loaded. Handle is exposed through getter OperationHandle");
                return default(AsyncOperationHandle<TObject>);
            }
            AsyncOperationHandle<TObject> handle = Addressables.LoadAssetAsync<TObject>(RuntimeKey);
            operation = handle;
            return handle;
        }

        public override string ToString()
        {
            return "[" + m_AssetGUID + "]";
        }
    }

    [Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT()
        {
        }

        public AssetReferenceT(string guid) : base(guid)
        {
        }
    }

    [Serializable]
    public class AssetLabelReference
    {
        [SerializeField] private string m_LabelString = "";

        public string labelString
        {
            get { return m_LabelString; }
            set { m_LabelString = value; }
        }

        public override string ToString()
        {
            return m_LabelString;
        }
    }

    /// <summary>Addressables over the host's AssetTable; every operation finishes at the end of the next frame.</summary>
    public static class Addressables
    {
        private static string KeyOf(object key)
        {
            if (key is AssetReference reference)
            {
                return reference.RuntimeKey as string;
            }
            if (key is AssetLabelReference label)
            {
                return label.labelString;
            }
            if (key is IResourceLocation location)
            {
                return location.PrimaryKey;
            }
            return key == null ? null : key.ToString();
        }

        private static Operation Start(Action<Operation> complete)
        {
            Operation op = new Operation();
            AsyncOperations.Add(() =>
            {
                if (!op.released)
                {
                    complete(op);
                }
            });
            return op;
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string k = KeyOf(key);
            Operation op = Start(o =>
            {
                // A key that is not in the table still succeeds for Sprite, Texture, Texture2D,
                // AudioClip and SpriteAtlas, with a blank placeholder named after the key's last
                // path part; Addressables fails with an InvalidKeyException for any unknown key.
                Object asset = AssetTable.Find(k, typeof(TObject)) ?? AssetTable.Placeholder(k, typeof(TObject));
                if (asset == null)
                {
                    o.exception = new Exception("InvalidKeyException: No Location found for Key=" + k + ", Type=" + typeof(TObject).Name);
                    Debug.LogError(o.exception.Message);
                    o.Complete(AsyncOperationStatus.Failed, null);
                }
                else
                {
                    o.Complete(AsyncOperationStatus.Succeeded, asset);
                }
            });
            return new AsyncOperationHandle<TObject>(op);
        }

        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            string k = KeyOf(key);
            Operation op = Start(o => o.Complete(AsyncOperationStatus.Succeeded, AssetTable.GetDownloadSize(k)));
            return new AsyncOperationHandle<long>(op);
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            string k = KeyOf(key);
            long size = AssetTable.GetDownloadSize(k);
            Operation op = Start(o =>
            {
                AssetTable.Downloaded(k);
                o.Complete(AsyncOperationStatus.Succeeded, null);
                if (autoReleaseHandle)
                {
                    o.released = true;
                }
            });
            op.totalBytes = size;
            return new AsyncOperationHandle(op);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            Release((AsyncOperationHandle)handle);
        }

        public static void Release(AsyncOperationHandle handle)
        {
            if (!handle.IsValid())
            {
                Debug.LogError("Addressables.Release was called on an invalid operation handle.");
                return;
            }
            // Only this operation is marked released: no reference count is kept and nothing is
            // unloaded, so an asset taken from Result stays usable, while Addressables unloads it
            // once its last handle is released.
            handle.op.released = true;
        }
    }
}
