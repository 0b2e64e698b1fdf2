/*
 * Forwards 2D trigger entries to a public callback that does nothing by default.
 */
using UnityEngine;

public class ColliderBroadcaster : MonoBehaviour {

    public System.Action<Collider2D> OnTriggerEnter2DListener = (a)=> {  };

    private void OnTriggerEnter2D(Collider2D _col)
    {
        OnTriggerEnter2DListener?.Invoke(_col);
    }
}
