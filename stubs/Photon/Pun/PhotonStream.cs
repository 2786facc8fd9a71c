// Stand-in for PUN's PhotonStream, PhotonMessageInfo and the interfaces of observed components and of the prefab pool:
// the owner's observers write values in turn; the others' observers read them back in the same order.
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun {
  public class PhotonStream {
    private readonly List<object> _values;
    private int _read;

    internal PhotonStream(bool isWriting, object[] values) {
      IsWriting = isWriting;
      _values = new List<object>(values ?? new object[0]);
    }

    public bool IsWriting { get; }

    internal object[] ToArray() => _values.ToArray();

    public void SendNext(object obj) => _values.Add(obj);

    // Null past the end of what was sent.
    public object ReceiveNext() => _read < _values.Count ? _values[_read++] : null;
  }

  public struct PhotonMessageInfo { }

  public interface IPunObservable {
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
  }

  public interface IPunPrefabPool {
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
  }
}
