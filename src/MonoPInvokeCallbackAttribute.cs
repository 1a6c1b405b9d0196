/*
 * Attribute that takes a delegate type; the constructor keeps nothing, so it only tags methods.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
