/*
 * Singleton created on first access that wraps a non-generic Stack of objects. Push and Pop
 * forward to the stack, and the stack property exposes it directly to callers.
 */
using UnityEngine;
using System.Collections;

public class UIStackManager  {

    static UIStackManager m_instance;
    Stack m_stack = new Stack();

    public static UIStackManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UIStackManager();
            }
            return m_instance;
        }
    }

    public Stack stack { get { return m_stack; } }

    public void Push(object obj)
    {
        m_stack.Push(obj);
    }

    /// <summary>
    /// Discards the top element; Stack.Pop throws InvalidOperationException when the stack is
    /// empty.
    /// </summary>
    public void Pop()
    {
        m_stack.Pop();
    }

}
