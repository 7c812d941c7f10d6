/*
 * Base UI window with open, close and toggle helpers, timed button locking, group button
 * disabling, focus notification on pointer down, and static helpers for list items under a parent
 * transform. ButtonLock starts a coroutine that disables every child Button for a wait time, then
 * re-enables them, runs the error callback and removes its id; ButtonUnlock stops it early. Group
 * disabling keys buttons by their parent's name in a map built by SetGroupButton and used by
 * DisableGroupButton and EnableGroupButton through the remembered group name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator
{
   public class JWindow_base : JObject, IPointerDownHandler
   {
      /// <summary>
      /// Data for one lock, handed to the coroutine so it can remove its own dictionary entry when
      /// the time runs out.
      /// </summary>
      private class OverlapInfo
      {
         public float      _wait_time;
         public Action     _error_action;
         public long       _coroutine_id;
      }
      /// <summary>
      /// Invoked with this window on pointer down when UsingFocusWindow is on.
      /// </summary>
      public static Action<JWindow_base> OnFocusWindow = null;
       
      public static string GuiPath { get; set; }

      public bool BringToFront = true;
      public bool UsingFocusWindow = true;
      protected RectTransform _rectTransform      = null;
      /// <summary>
      /// Looks up the component on every access instead of returning the field cached in Awake.
      /// </summary>
      public RectTransform RectTransform { get => GetComponent<RectTransform>(); }

      private Dictionary<long, Coroutine>                  _overlap_coroutine = new Dictionary<long, Coroutine>();
      private Dictionary<string, List<Button>>             _button_groups = new Dictionary<string, List<Button>>();

      public virtual void Open()
      {
         gameObject.SetActive(true);
      }

      public virtual void Close()
      {
         // Closing goes through the window manager singleton; if there is no manager instance,
         // nothing happens.
         JSingleton<JWindowManager>.Instance?.CloseWindow(this, false);
      }

      public virtual bool ToggleOpenClose()
      {
         bool isActived = gameObject.activeSelf;
         gameObject.SetActive(!isActived);
         // Returns the new active state.
         return !isActived;
      }

      public virtual bool ToggleOpenClose(GameObject go)
      {
         bool isActived = go.activeSelf;
         go.SetActive(!isActived);
         // Unlike the parameterless overload, this returns the state from before the toggle.
         return isActived;
      }

      public override void Awake()
      {
         base.Awake();
         // SetPosition uses this cached transform, so it must not be called before Awake.
         _rectTransform = GetComponent<RectTransform>();
      }

      public virtual void SetPosition(Vector3 pos)
      {
         _rectTransform.anchoredPosition = pos;
      }

      public virtual void RefreshData()
      {
      }

      public virtual void FadeEnd()
      {
         
      }

      public long ButtonLock(Action error_action=null)
      {
         // The default lock lasts ten seconds.
         return ButtonLock(10.0f, error_action);
      }

      public virtual long ButtonLock(float wait_time, Action error_action=null)
      {
         // The id keys the running coroutine so ButtonUnlock can find and stop it.
         long coroutine_id = JUtil.CreateUniqueId();
         _overlap_coroutine.Add(coroutine_id, StartCoroutine(OverlapButtonCoroutine(new OverlapInfo()
         {
            _wait_time     = wait_time,
            _error_action  = error_action,
            _coroutine_id  = coroutine_id,
         })));
         return coroutine_id;
      }

      /// <summary>
      /// Returns false when a running lock was stopped, and true when the id was unknown, for
      /// example because the lock had already timed out.
      /// </summary>
      public virtual bool ButtonUnlock(long coroutine_id, bool enable_button=true)
      {
         if (_overlap_coroutine.ContainsKey(coroutine_id) == true)
         {
            StopCoroutine(_overlap_coroutine[coroutine_id]);
            if (enable_button == true)
            {
               // Every child Button is re-enabled, including buttons that another lock may still
               // be holding disabled.
               EnableButton();
            }
            _overlap_coroutine.Remove(coroutine_id);
            return false;
         }
         return true;
      }

      private IEnumerator OverlapButtonCoroutine(OverlapInfo overlap_info)
      {
         DisableButton();
         yield return new WaitForSeconds(overlap_info._wait_time);
         EnableButton();
         // The error callback runs only when the wait expires, not when ButtonUnlock stops the
         // coroutine first.
         overlap_info._error_action?.Invoke();
         _overlap_coroutine.Remove(overlap_info._coroutine_id);
      }

      public void DisableButton()
      {
         // GetComponentsInChildren without true skips inactive objects, so hidden buttons keep
         // their state.
         var buttons = gameObject.GetComponentsInChildren<Button>();
         for(int i = 0; i < buttons.Length; i++)
         {
            buttons[i].interactable = false;
         }
      }

      public void EnableButton()
      {
         var buttons = gameObject.GetComponentsInChildren<Button>();
         for (int i = 0; i < buttons.Length; i++)
         {
            buttons[i].interactable = true;
         }
      }

      private string _disable_group_name;

      public void DisableGroupButton()
      {
         // Does nothing when the event system has no selected object.
         if (EventSystem.current.currentSelectedGameObject == null)
         {
            return;
         }
         var parent = EventSystem.current.currentSelectedGameObject.transform.parent;
         // An unknown parent name rebuilds the whole group map from the current children.
         if (_button_groups.ContainsKey(parent.name) == false)
         {
            SetGroupButton();
         }
         foreach (var button in _button_groups[parent.name])
         {
            button.interactable = false;
         }
         // Remembered so EnableGroupButton re-enables the same group.
         _disable_group_name = parent.name;
      }

      public void EnableGroupButton()
      {
         if (_disable_group_name != null)
         {
            foreach (var button in _button_groups[_disable_group_name])
            {
               button.interactable = true;
            }
         }
         _disable_group_name = null;
      }

      public void SetGroupButton()
      {
         // The map is rebuilt from scratch, and buttons whose parents share a name go into one
         // list even when the parents are different objects.
         _button_groups.Clear();
         var buttons = gameObject.GetComponentsInChildren<Button>();
         foreach(var button in buttons)
         {
            if (button.transform.parent == null)
            {
               continue;
            }
            var parent = button.transform.parent.gameObject;
            if (_button_groups.ContainsKey(parent.name) == false)
            {
               _button_groups.Add(parent.name, new List<Button>());
            }
            _button_groups[parent.name].Add(button);
         }
      }


      public virtual void OnPointerDown(PointerEventData eventData)
      {
         if (UsingFocusWindow == true)
         {
            OnFocusWindow?.Invoke(this);
         }
      }


      public static void ClearListItem(Transform parentTM)
      {
         JUtil.DestroyAllChildren(parentTM);
      }
      public static T AddListItem <T>(GameObject prefab, Transform parentTM, bool resetTM = true) where T : JListItem_base
      {
         // Created at the origin with no parent, then moved under parentTM.
         GameObject     item_object    = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
         T              list_item      = item_object.GetComponent<T>();

         // SetParent keeps the world position by default, so resetTM then zeroes the local
         // position and sets unit scale.
         item_object.transform.SetParent(parentTM);
         if (resetTM == true)
         {
            item_object.transform.localPosition = Vector3.zero;
            item_object.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
         }
         return list_item;
      }

      public static IEnumerable<T> GetListItems<T>(Transform parentTM) where T : JListItem_base
      {
         for (int i = 0; i < parentTM.childCount; ++i)
         {
            // Children without a T component are skipped.
            var item = parentTM.GetChild(i).GetComponent<T>();
            if (item == null)
            {
               continue;
            }
            yield return item;
         }
      }

      public static void RemoveListItem <T>(Transform parentTM, Func<T, bool> pred) where T : JListItem_base
      {
         for (int i = parentTM.childCount-1; i >= 0; --i)
         {
            var item = parentTM.GetChild(i).GetComponent<T>();
            if (item == null)
            {
               continue;
            }
            if (pred(item) == true)
            {
               // Destroy takes effect at the end of the frame, so the child count does not change
               // during the loop.
               Destroy(item.gameObject);
            }
         }
      }

   }



}
