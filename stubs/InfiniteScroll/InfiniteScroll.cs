// Replacement for the InfiniteScroll library (a uGUI list that reuses its items): the list object
// makes instantateItemCount copies of itemBase, one under the other itemScale apart, and as the
// list (its own RectTransform) scrolls past an item, moves it to the other end with its new index.
// Each placed item is handed to the IInfiniteScrollSetup components of the list object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace InfiniteScroll
{
    public class InfiniteScroll : UIBehaviour
    {
        public RectTransform itemBase;
        public int instantateItemCount = 9;
        public float itemScale = 100;

        readonly LinkedList<RectTransform> items = new LinkedList<RectTransform>();
        List<IInfiniteScrollSetup> controllers;
        int currentItemNo;

        RectTransform rect { get { return (RectTransform)transform; } }

        protected override void Start()
        {
            controllers = GetComponents<MonoBehaviour>().OfType<IInfiniteScrollSetup>().ToList();
            itemBase.gameObject.SetActive(false);
            for (int i = 0; i < instantateItemCount; i++)
            {
                var item = Instantiate(itemBase, transform);
                item.name = i.ToString();
                item.gameObject.SetActive(true);
                items.AddLast(item);
                Place(item, i);
            }
            foreach (var controller in controllers) controller.OnPostSetupItems();
        }

        void Update()
        {
            if (items.Count == 0) return;
            // Scrolled forward past the first item: it becomes the last.
            while (rect.anchoredPosition.y > itemScale * (currentItemNo + 1))
            {
                var item = items.First.Value;
                items.RemoveFirst();
                items.AddLast(item);
                Place(item, currentItemNo + instantateItemCount);
                currentItemNo++;
            }
            // Scrolled back before the first item: the last becomes the first.
            while (currentItemNo > 0 && rect.anchoredPosition.y < itemScale * currentItemNo)
            {
                currentItemNo--;
                var item = items.Last.Value;
                items.RemoveLast();
                items.AddFirst(item);
                Place(item, currentItemNo);
            }
        }

        void Place(RectTransform item, int index)
        {
            item.anchoredPosition = new Vector2(0, -itemScale * index);
            foreach (var controller in controllers) controller.OnUpdateItem(index, item.gameObject);
        }
    }
}
