/*
 * Serializable record of a furniture box's furniture id, world position and rotation, which
 * FurnitureBoxInStore stores in Persistence under its box id.
 */
using System;
using UnityEngine;

namespace _scripts._by_scene._store._delivery._furniture_box
{
    [Serializable]
    public class FurnitureBoxData
    {
        public string furnitureId;
        public Vector3 position;
        public Quaternion rotation;
        
        public FurnitureBoxData(string furnitureId, Vector3 position, Quaternion rotation)
        {
            this.furnitureId = furnitureId;
            this.position = position;
            this.rotation = rotation;
        }
    }
}
