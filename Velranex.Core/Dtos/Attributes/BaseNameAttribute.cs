/*
 * Tags a class with a single string name; only classes take it, once each, and subclasses don't
 * inherit it.
 */
using System;

namespace Velranex.Core.Dtos.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class BaseNameAttribute : Attribute
    {
        public string Name { get; set; }

        public BaseNameAttribute(string name)
        {
            Name = name;
        }
    }
}
