/*
 * Keeps one undo/redo timeline shared by the IHistorable Base components on this GameObject. Start
 * collects them and listens for their ActionDone events. Each event drops any redo entries and
 * appends the tool's position in tools to actions. Undo and Redo move historyIndex along actions
 * and ask the owning tool to step its own history back or forward. ActionAdded and HistoryChanged
 * tell listeners about new actions and about undo or redo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that handles history of all tools.
/// </summary>
public class History : MonoBehaviour
{
    public delegate void ActionAddedHandler();
    public event ActionAddedHandler ActionAdded;

    public delegate void HistoryChangedHandler(HistoryDirection direction);
    public event HistoryChangedHandler HistoryChanged;

    /// <summary>
    /// Keyed by ToolType and filled in Start, but only for tools whose concrete type is a key of
    /// ToolManager.typeMap.
    /// </summary>
    private Dictionary<ToolType, IHistorable> toolsByType = new Dictionary<ToolType, IHistorable>();
    private List<IHistorable> tools = new List<IHistorable>();
    /// <summary>
    /// Each entry is an index into tools naming the tool that did that step. historyIndex points at
    /// the last applied entry, with -1 meaning none. Example: actions [0,1,0] with historyIndex 1
    /// means two steps are applied and one can be redone.
    /// </summary>
    private List<int> actions = new List<int>();
    private int historyIndex = -1;

    public int ActionCount 
    {
        get { return actions.Count; }
    }
    
    public int HistoryIndex
    {
        get { return historyIndex; }
        set { historyIndex = value; }
    }

    public List<int> Actions
    {
        get { return actions; }
        set { actions = value; }
    }
    
    private void Start()
    {
        foreach (Base item in GetComponents<Base>())
        {
            if (item is IHistorable)
            {
                tools.Add(item as IHistorable);
                (item as IHistorable).ActionDone += HandleActionDone;
                ToolType type;
                if (ToolManager.typeMap.TryGetValue(item.GetType(), out type))
                {
                    toolsByType[type] = item as IHistorable;
                }
            }
        }
    }

    private void HandleActionDone(IHistorable origin)
    {
        // A tool not collected in Start gives -1 here, and its event is ignored.
        int index = tools.IndexOf(origin);
        if (index >= 0)
        {
            // Redo entries are dropped first so that the new entry lands right after historyIndex.
            ClearFurtherHistory();
            actions.Add(index);
            historyIndex++;
            OnActionAdded();
        }
    }

    /// <summary>
    /// Undo all and clear history.
    /// In pictionary, it is easier to just undo everything at once and then clear the history so the user
    /// cannot press the history button
    /// </summary>
    /// <returns>True if action was sucesfull, false if there was nothing to delete.</returns>
    public bool UndoAndClear()
    {
        if (actions.Count > 0)
        {
            // Undo(false) raises no HistoryChanged for each step. The loop ends because each call
            // lowers historyIndex until it reaches -1.
            while (historyIndex > -1)
            {
                Undo(false);
            }

            // With historyIndex at -1, this removes every action and makes each tool discard its
            // undone elements.
            ClearFurtherHistory();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the further history.
    /// </summary>
    private void ClearFurtherHistory()
    {
        if (actions.Count > 0 &&
            historyIndex < (actions.Count - 1))
        {
            // Example: with 5 actions and historyIndex 1, the 3 entries from index 2 are removed.
            actions.RemoveRange(historyIndex + 1, actions.Count - (historyIndex + 1));
            historyIndex = actions.Count - 1;
            foreach (IHistorable item in tools)
            {
                item.ClearFurtherHistory();
            }
        }
    }

    /// <summary>
    /// Undo this instance.
    /// </summary>
    public void Undo()
    {
        Undo(true);
    }

    private void Undo(bool fireEvent)
    {
        if (actions != null &&
            actions.Count > 0 &&
            historyIndex >= 0)
        {
            // Post-decrement: the tool of the current entry steps back, then the index moves back
            // one.
            tools[actions[historyIndex--]].GoBack();
            if (fireEvent)
            {
                OnHistoryChanged(HistoryDirection.Undo);
            }
        }
    }

    /// <summary>
    /// Redo this instance.
    /// </summary>
    public void Redo()
    {
        if (actions != null &&
            actions.Count > 0 &&
            historyIndex < actions.Count - 1)
        {
            // Pre-increment: the index moves to the next entry first, then that entry's tool steps
            // forward.
            tools[actions[++historyIndex]].GoForward();
            OnHistoryChanged(HistoryDirection.Redo);
        }
    }

    private void OnActionAdded()
    {
        if (ActionAdded != null)
        {
            ActionAdded();
        }
    }

    private void OnHistoryChanged(HistoryDirection direction)
    {
        if (HistoryChanged != null)
        {
            HistoryChanged(direction);
        }
    }
}
