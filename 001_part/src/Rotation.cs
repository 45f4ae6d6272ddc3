/*
 * Spins the object about its own up axis every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotation : MonoBehaviour
{
    public float rotationSpeed;
    public Rotation() => rotationSpeed = 20;
    /// <summary>
    /// Scaling by deltaTime makes rotationSpeed degrees per second.
    /// </summary>
    public virtual void Update() => transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
    public virtual void Main() { }
}
