/*
 * Base type for data containers. It offers empty, overridable load and save hooks for Hashtable,
 * ArrayList and local-storage sources. It also has a reflection-based debug dump that writes every
 * public field through Debug.Log, recursing into collections and nested containers with three
 * spaces of indent per level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;

[Serializable]
public abstract class BaseContainer
{	
	public virtual void LoadFromHashtable(Hashtable table)
	{
		//nao é obrigatório implementar para esse container
	}
	
	public virtual void LoadFromArrayList(ArrayList list)
	{
		//nao é obrigatório implementar para esse container
	}
	
	public virtual void LoadFromLocalStorage(string prefixKey)
	{
	}
	
	public virtual void SaveToLocalStorage(string prefixKey)
	{
	}
	
    /// <summary>
    /// Starts the dump at level 0 with no variable name, so the header line has no "name, " prefix.
    /// </summary>
    public void PrintContainer()
    {
        PrintContainer(0, string.Empty);
    }
    
    public void PrintContainer(int level, string varname)
    {
        Type type = GetType();
        // GetFields() with no flags returns the public fields only, so private state is not
        // printed.
        FieldInfo[] fields = type.GetFields();

        Debug.Log(GetLevelSeparator(level)
                  + (varname != string.Empty ? varname + ", " : string.Empty) 
                  + "type: " + GetType());
        
        foreach (FieldInfo field in fields)
        {
            // Const fields are skipped because they belong to the type rather than to this
            // instance.
            if (!field.IsLiteral)
            {
                // A string field does not count as an ICollection, so it falls to the plain value
                // branch.
                if (field.GetValue(this) is ICollection)
                {
                    Debug.Log(GetLevelSeparator(level) + field.Name + " (" 
                              + field.FieldType + ")");
                    PrintCollection((ICollection) field.GetValue(this), (level + 1));
                }
                else if (field.GetValue(this) is BaseContainer)
                {
                    ((BaseContainer) field.GetValue(this)).PrintContainer((level + 1), 
                                                                            field.Name);
                }
                else
                {
                    Debug.Log(GetLevelSeparator(level) + field.Name + " (" 
                              + field.FieldType + ") = " + field.GetValue(this));
                }
            }
        }
    }
    
    private void PrintCollection(ICollection collection, int level)
    {
        foreach (object child in collection)
        {
            if (child is ICollection)
            {		
                // Nested collections are indented one level deeper than their parent.
                PrintCollection((ICollection) child, (level + 1));
            }
            else if (child is BaseContainer)
            {
               ((BaseContainer) child).PrintContainer((level + 1), string.Empty);
            }
            else
            {
                Debug.Log(GetLevelSeparator(level) + " >> " + child);
            }
            
            // A separator line follows every child, including nested collections and containers.
            Debug.Log(GetLevelSeparator(level) + "=======================");
        }
    }
    
    /// <summary>
    /// Builds the indent by repeating three spaces level times; level 2 gives six spaces and level
    /// 0 gives an empty string.
    /// </summary>
    private string GetLevelSeparator(int level)
    {
        string separator = string.Empty;
        
        for (int i = 0; i < level; i++)
        {
            separator += "   ";
        }
        
        return separator;
    }
}
