// Stand-in for MoreMountains.Tools' inspector attributes (Information boxes, read-only fields); no effect outside the editor.
using System;
using UnityEngine;

namespace MoreMountains.Tools
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InformationAttribute : PropertyAttribute
    {
        public enum InformationType { Error, Info, None, Warning }
        public InformationAttribute(string message, InformationType type, bool messageAfterProperty) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyAttribute : PropertyAttribute { }
}
