/*
 * Keeps an undo and redo history over a tool's edit objects. historyIndex points at the last
 * applied action. GoBack reverts that action and then steps down, and GoForward steps up and then
 * applies. An EditAction restores its Before or After core position, and any other action toggles
 * deleted state. ElementId indexes the tool's Elements list, which the tool must keep aligned with
 * the action's target.
 */
using UnityEngine;

public class GameObjectEdit : Edit {
    private IEditable tool;

    private IEditable ToolEdit {
        get {
            if(tool == null) {
                // Resolved lazily from toolBase on first use and then cached.
                tool = toolBase;
            }
            return tool;
        }
    }

    public override void GoBack() {
        if(ToolEdit != null && actions != null && actions.Count > 0 && historyIndex >= 0) {
            // Post-decrement: the action at historyIndex is reverted, then the index drops,
            // reaching -1 once everything is undone.
            Action action = actions[historyIndex--];           
            ApplyAction(action, Direction.Backward);    
        }
    }

    public override void GoForward() {
        if(ToolEdit != null && actions != null && actions.Count > 0 && historyIndex < actions.Count - 1) {
            // Pre-increment: the index moves to the next action before it is reapplied.
            Action action = actions[++historyIndex];          
            ApplyAction(action, Direction.Forward);
        }
    }
    
    private void ApplyAction(Action action, Direction dir) {
        if(action is EditAction) {//edit action            
            EditElement(action as EditAction, dir);
        } else { // delete status change
            ChangeDeleteStatus(action, dir);
        }
    }
        
    private void EditElement(EditAction action, Direction dir) {
        EditObject editObject = ToolEdit.Elements[action.ElementId].GetComponent<EditObject>();
        
        if(dir == Direction.Backward) {        
            editObject.ChangeCorePosition(action.Before);
        } else { 
            editObject.ChangeCorePosition(action.After);
        }
    }
    
    private void ChangeDeleteStatus(Action action, Direction dir) {
        EditObject editObject = ToolEdit.Elements[action.ElementId].GetComponent<EditObject>();
        
        if(dir == Direction.Backward) {
            // Undoing the action that deleted an object restores it, and redoing deletes it again.
            editObject.ChangeDeletedState(false);
        } else {
            editObject.ChangeDeletedState(true);
        }
    }
    
    public override void ClearFurtherHistory() {
        if(ToolEdit != null && actions.Count > 0 && historyIndex < actions.Count - 1) { // clear futher history
            // For example, 6 actions with historyIndex 3 remove 2 entries, starting at index 4.
            actions.RemoveRange(historyIndex+1, actions.Count - (historyIndex+1));
        }
    }
}
