/*
 * Contract for writing one item of type T, derived from ItemData, into a shared StringBuilder.
 */
using System.Text;
using UnityEngine;

public interface ItemSerializer<T> where T : ItemData {
    void Serialize(T item, StringBuilder builder);
}
