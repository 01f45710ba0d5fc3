/*
 * Walks a wire's chain of links: given the transform the walk came from, GetNextLinkTransform
 * returns the next transform to visit, or logs and returns null.
 */
using UnityEngine;

public class WireLink : MonoBehaviour {
    public Transform prevLink, nextLink;

    public Transform connectedWireEnd;

    public Transform GetNextLinkTransform(Transform comingFrom)
    {
        if(connectedWireEnd == null)
        {
            if (comingFrom == nextLink) return prevLink;
            else if (comingFrom == prevLink) return nextLink;
        }
        else
        {
            // A null start prefers nextLink; any other arrival heads to the wire end.
            if(comingFrom == null)
            {
                if (nextLink != null) return nextLink;
                else if (prevLink != null) return prevLink;
            }
            else return connectedWireEnd;
        }

        Debug.Log("Problem: WireLink passed invalid comingFrom RectTransform!");
        return null;
    }
}
