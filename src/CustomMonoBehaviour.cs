/*
 * Lets a MonoBehaviour own a list of modifiers and advance them all by the frame's Time.deltaTime
 * each time updateModifiers is called. The list is created on the first registration. Every add,
 * remove and clear keeps modifiersSize equal to the list's count.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomMonoBehaviour : MonoBehaviour {

    private List<BaseModifier> modifiers;
    private int modifiersSize;
    private readonly int DEFAULT_MODIFIERS_CAPACITY = 3;
    public void registerModifier(BaseModifier modifier)
    {
        if (this.modifiers == null)
        {
            this.allocateModifiers();
        }
        this.modifiersSize++;
        // Duplicates are allowed, so a modifier registered twice is advanced twice per call.
        // Finished modifiers stay in the list, and their onUpdate simply returns.
        this.modifiers.Add(modifier);
    }

    public bool unregisterModifier(BaseModifier modifier)
    {
        if (this.modifiers == null)
        {
            return false;
        }
        bool removed = this.modifiers.Remove(modifier);
        if (removed)
        {
            this.modifiersSize--;
        }
        return removed;
    }

    public void clearModifiers()
    {
        if (this.modifiers != null)
        {
            modifiersSize = 0;
            this.modifiers.Clear();
        }
    }

    private void allocateModifiers()
    {
        if (this.modifiers == null)
        {
            this.modifiers = new List<BaseModifier>(DEFAULT_MODIFIERS_CAPACITY);
        }
    }

    public void updateModifiers()
    {
        if (this.modifiers != null)
        {
            for (int i = 0; i <= this.modifiersSize - 1; i++)
            {
                this.modifiers[i].onUpdate(Time.deltaTime);
            }
        }
    }
}
