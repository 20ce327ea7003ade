/*
 * Declares one callback, OnSingletonDestroy, that implementing singleton types must provide.
 */
using UnityEngine;

namespace EvvaRo
{
    /// <summary>
    /// 单例系统
    /// </summary>
    public interface ISingleton
    {
        void OnSingletonDestroy();
    }
}
