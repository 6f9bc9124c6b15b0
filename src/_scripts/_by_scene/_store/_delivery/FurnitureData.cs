/*
 * A serializable save record for one placed furniture piece: its content id, world position and
 * rotation around the vertical axis, written by FurnitureInStore.
 */
using System;
using UnityEngine;

namespace _scripts._by_scene._store._delivery
{
    [Serializable]
    public class FurnitureData
    {
        public Vector3 position;
        public float yRotation;
        
        public string furnitureId;
        
        public FurnitureData(string furnitureId, Vector3 position, float yRotation)
        {
            this.furnitureId = furnitureId;
            this.position = position;
            this.yRotation = yRotation;
        }
    }
}
