// Stand-in for NaughtyAttributes' [Scene]: an inspector marker with no effect at run time.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SceneAttribute : Attribute
    {
    }
}
