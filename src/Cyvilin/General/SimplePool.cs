/*
 * Recycles instances of a reference type. GetObject pops a stored one or constructs a new one
 * through the parameterless constructor, and ReturnObject runs the optional clear delegate before
 * storing. The number stored is not limited.
 */
using System;
using System.Collections.Generic;

namespace Cyvilin.General
{
    public class SimplePool<T> where T : class, new()
    {
        private readonly Stack<T> objects = new Stack<T>();
        private Action<T> clearDelegate;

        public SimplePool( Action<T> clearFunction = null )
        {
            clearDelegate = clearFunction;
        }

        public T GetObject()
        {
            if ( objects.Count > 0 )
            {
                return objects.Pop();
            }
            else
            {
                return new T();
            }
        }

        /// <summary>
        /// With no delegate, the object is stored unchanged.
        /// </summary>
        public void ReturnObject( T obj )
        {
            if ( clearDelegate != null )
            {
                clearDelegate( obj );
            }

            objects.Push( obj );
        }
    }
}
