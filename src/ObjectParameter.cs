/*
 * Holds a string value paired with a Type, both set once by the constructor.
 */
using System;

namespace PrivoRo.BusinessLayer
{
    internal class ObjectParameter
    {
        private string v;
        private Type type;

        public ObjectParameter(string v, Type type)
        {
            this.v = v;
            this.type = type;
        }
    }
}
