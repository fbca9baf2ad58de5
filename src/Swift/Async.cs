/*
 * Runs enumerator-based steps either in order as a coroutine or to completion synchronously.
 * AsyncCalleeChain yields each step's enumerator, so its result can be driven by a coroutine
 * runner or by Async2Sync.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System;

namespace Swift
{
    // 异步方法工具
    public class Async
    {
        #region CalleeChain
        /// 调用链, 将异步转为同步. 注意如果返回的IEnumerator没有继续MoveNext, 后续步骤将会一直不执行.
        public static void Async2Sync(IEnumerator asyncAct)
        {
            // Steps the enumerator on the calling thread. A yielded IEnumerator is run to its end
            // first, depth first, and any other yielded value is skipped without waiting.
            while(asyncAct.MoveNext())
            {
                if(asyncAct.Current is IEnumerator)
                {
                    Async2Sync(asyncAct.Current as IEnumerator);
                }
            }
        }
        #endregion CalleeChain
    }

    // 自定义调用链
    public class AsyncCalleeChain
    {
        /// <summary>
        /// Holds Action and Func&lt;IEnumerator&gt; entries in the order they were added. Del
        /// removes the first matching delegate.
        /// </summary>
        List<object> callee = new List<object>();
        public AsyncCalleeChain() {}

        public void Add(Func<IEnumerator> a)
        {
            callee.Add(a);
        }
        public void Del(Func<IEnumerator> a)
        {
            callee.Remove(a);
        }

        public void Add(Action a)
        {
            callee.Add(a);
        }
        public void Del(Action a)
        {
            callee.Remove(a);
        }

        public IEnumerator Invoke()
        {
            // The snapshot means an Add or Del during a run only affects the next Invoke.
            var arr = callee.ToArray();

            for(int i = 0; i < arr.Length; i++)
            {
                if(arr[i] is Action)
                {
                    (arr[i] as Action)();
                }else
                {
                    // Yielding the step's enumerator lets the runner finish it before the next
                    // entry, while the Actions above run inline.
                    yield return (arr[i] as Func<IEnumerator>)();
                }
            }
        }
    }
}
