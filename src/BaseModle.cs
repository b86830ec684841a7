/*
 * A base model whose Init, InitTableData and Clear hooks do nothing until overridden.
 */
using UnityEngine;

public class BaseModle
{
    public BaseModle ()
    {
    }

    public virtual void Init()
    { 
    }
    public virtual void InitTableData()
    { 
    }
    public virtual void Clear()
    {
    }
}
