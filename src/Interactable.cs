/*
 * Base for anything the player can use. displayChoices fills the shared dialog's popup with one
 * button per subclass option plus a cancel button, then pauses time. Clicking any button runs its
 * action, destroys every button in the popup, hides the dialog, sets time scale back to 1 and
 * clears the in-use flag so the menu can open again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class Interactable : MonoBehaviour {

    private bool inUse = false;

    public class Option {
        public string msg;
        public System.Action action;

        public static readonly Option cancelOption = new Option ("Cancel", () => { });

        private delegate void alterWorld();

        public Option(string msg, System.Action action) {
            this.msg = msg;
            this.action = action;            
        }

        public void handle(GameObject popup, Interactable interactable) {
            action.Invoke();
            Debug.Log("Pressed " + msg);
            foreach (Transform child in popup.transform)
            {
                Destroy(child.gameObject);
            }
            Dialog.dialogObj.SetActive(false);
            Time.timeScale = 1;
            interactable.inUse = false;
        }
    }

    public void displayChoices() {
        // Stops repeated calls from adding a second set of buttons while the menu is already open.
        if (inUse) {
            return;
        }
        inUse = true;

        GameObject dialog = Dialog.dialogObj;
        dialog.SetActive(true);
        GameObject popup = GameObject.FindGameObjectWithTag("popup");
        Debug.Log(popup);

        List<Option> options = new List<Option> (this.Options);
        

        // The loop runs to NumberOfChoices rather than the list's length, so a subclass must keep
        // that count no larger than Options.Length. Both subclasses shown return Options.Length.
        for (int i = 0; i < this.NumberOfChoices; i++) {
            makeButton(popup, options[i]);
        }

        makeButton(popup,Option.cancelOption);
        

        Time.timeScale = 0;        
    }


    private void makeButton(GameObject popup, Option op) {
        GameObject option = (GameObject)Instantiate(Resources.Load("ui/OptionButton"));
        option.transform.SetParent(popup.transform, false);
        option.GetComponent<Button>().onClick.AddListener(() => { op.handle(popup,this); });
        option.GetComponentInChildren<Text>().text = op.msg;
    }

    public abstract Option[] Options
    {
        get;
    }

    public abstract int NumberOfChoices
    {
        get;
    }
}
