/*
 * Keeps one menu view per id so callers can find a menu and show or hide it by that id. Add fills
 * the map, Show and Hide go through Get, and Remove and Clear drop entries; an id with no menu
 * makes Show and Hide log a warning and return.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The menus that registered themselves by the "?menu=id" part of their object name, so a
    /// script or command can show or hide a menu by id.
    /// </summary>
    public class MenuService : IMenuService
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        private readonly Dictionary<string, BaseMenuView> menus = new Dictionary<string, BaseMenuView>();

        public void Add(string id, BaseMenuView menu)
        {
            // Adding under an id that is already taken replaces the earlier menu instead of
            // throwing.
            menus[id] = menu;
        }

        public BaseMenuView Get(string id)
        {
            BaseMenuView menu;
            // A null id is checked first because TryGetValue throws on it, so null reads as no
            // menu.
            return id != null && menus.TryGetValue(id, out menu) ? menu : null;
        }

        public void Remove(string id)
        {
            if (id != null)
            {
                menus.Remove(id);
            }
        }

        public bool Contains(string id)
        {
            return Get(id) != null;
        }

        public void Clear()
        {
            menus.Clear();
        }

        public void Show(string id)
        {
            BaseMenuView menu = Get(id);
            if (menu == null)
            {
                Debug.LogWarning("No menu registered as " + id);
                return;
            }
            menu.Show();
        }

        public void Hide(string id)
        {
            BaseMenuView menu = Get(id);
            if (menu == null)
            {
                Debug.LogWarning("No menu registered as " + id);
                return;
            }
            menu.Hide();
        }
    }
}
