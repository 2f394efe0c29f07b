/*
 * PropertyAttribute subclass that adds no members or data.
 */
using UnityEngine;

namespace Utils.Inspector
{
    public class LayerAttribute: PropertyAttribute
    {
        
    }
}
