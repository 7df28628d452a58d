using System.Collections.Generic;

using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// A list of items, each with a weight, from which an item is picked at random in proportion to its weight.
    /// </summary>
    public class WeightedList<T>
    {
        List<T> _items = new List<T>();
        List<float> _weights = new List<float>();
        float _totalWeight = 0f;

        public void Add(T item, float weight)
        {
            _items.Add(item);
            _weights.Add(weight);
            _totalWeight += weight;
        }

        public T PickRandom()
        {
            float roll = Random.value * _totalWeight;

            for (int i = 0; i < _items.Count; ++i)
            {
                roll -= _weights[i];
                if (roll <= 0f && _weights[i] > 0f)
                {
                    return _items[i];
                }
            }

            // Rounding may leave a little of the roll: the last weighted item takes it.
            for (int i = _items.Count - 1; i >= 0; --i)
            {
                if (_weights[i] > 0f)
                {
                    return _items[i];
                }
            }

            return default(T);
        }
    }
}
