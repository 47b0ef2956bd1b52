/*
 * Keeps a bindable list of selectable items, each with an Id, Caption, Selected flag and Tag, and
 * derives selection views from it: selected Ids, selected captions, a display summary and a
 * selected count. Selection is changed in bulk for every item, by an Id list, by a caption list,
 * or by copying flags from another list matched on Id. The lookups and set operations scan the
 * list linearly. Clone copies the items into new instances, while Replace adds the same item
 * instances.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Infra.Type;
using Infra.TypeExtension;

namespace Domain.selectable
{
    public class ExtendedSelectableList : ExtendedBindingList<SelectableItem>
    {
        /// <summary>
        /// Ids come back in list order, and a repeated Id appears once per selected item that
        /// carries it.
        /// </summary>
        public List<int> SelectedIds()
        {
            return this.Where(item => item.Selected)
                        .Select(item => item.Id)
                        .ToList();
        }

        public List<string> SelectedCaptions()
        {
            return this.Where(item => item.Selected)
                        .Select(item => item.Caption)
                        .ToList();
        }

        /// <summary>
        /// A null result from MyString.FromArray comes back from string.Format as an empty string.
        /// </summary>
        public string SelectedCaptions(string separator)
        {
            return string.Format("{0}", MyString.FromArray(this.Where(item => item.Selected)
                        .Select(item => item.Caption)
                        .ToArray(), separator));
        }

        /// <summary>
        /// Checks run in order: none selected gives noneCaption, which also covers an empty list,
        /// and all selected gives allCaption even when the count exceeds the limit. Example with 5
        /// items and maxVisibleCaptions 2: 2 selected joins both captions, while 3 selected joins
        /// only the first two and appends " ...".
        /// </summary>
        public string SelectedCaptions(string separator, int maxVisibleCaptions, string noneCaption, string allCaption)
        {            
            List<string> selectedCaptions = this.SelectedCaptions();
            
            if (selectedCaptions.Count == 0)            
                return noneCaption;                                        
            else if (selectedCaptions.Count == this.Count)            
                return allCaption;
            else if (!(selectedCaptions.Count > maxVisibleCaptions))            
                return this.SelectedCaptions(separator);
            
            else 
            {                 
                maxVisibleCaptions = Math.Min(maxVisibleCaptions, selectedCaptions.Count);            
                List<string> visibleCaptions = selectedCaptions.Take(maxVisibleCaptions).ToList();                                  
                return MyString.FromList(visibleCaptions, separator) + " ...";                
            }
        }

        /// <summary>
        /// Selects every item when at least one is unselected, otherwise clears every flag.
        /// Example: 3 of 5 selected gives all 5 selected, and 5 of 5 gives none.
        /// </summary>
        public void ComuteSelection()
        {
            this.ApplySelection(this.SelectedIds().Count < this.Count);
        }

        /// <summary>
        /// New SelectableItem instances mean that changing Selected on the clone leaves this list
        /// untouched. Only Id, Caption, Selected and Tag are carried over.
        /// </summary>
        public ExtendedSelectableList Clone()
        {
            ExtendedSelectableList clone = new ExtendedSelectableList();
                       
            foreach (SelectableItem item in this)
            {
                clone.Add(new SelectableItem()
                {
                    Id = item.Id,
                    Caption = item.Caption,
                    Selected = item.Selected,
                    Tag = item.Tag,
                });
            }

            return clone;
        }

        public void ApplySelection(bool selected)
        {
            foreach (var item in this)            
                item.Selected = selected;            
        }

        /// <summary>
        /// A null selectedIds throws on the first Contains call. Ids with no matching item are
        /// ignored.
        /// </summary>
        public void ApplySelectedIds(List<int> selectedIds)
        {
            this.ApplySelection(false);
            foreach (var item in this)            
                item.Selected = selectedIds.Contains(item.Id);                        
        }

        /// <summary>
        /// Matching uses ordinary string equality, so it is case-sensitive, and every item sharing
        /// a listed caption becomes selected.
        /// </summary>
        public void ApplySelectedCaptions(List<string> selectedCaptions)
        {
            this.ApplySelection(false);
            foreach (var item in this)
                item.Selected = selectedCaptions.Contains(item.Caption);
        }

        /// <summary>
        /// Returns null when no item has the id, and throws InvalidOperationException when two or
        /// more items share it.
        /// </summary>
        public SelectableItem GetItem(int id)
        {
            return this.Where(item => item.Id == id).SingleOrDefault();
        }

        /// <summary>
        /// The same item instances end up in both lists. Passing this list itself leaves it empty,
        /// because Clear runs before the copy loop.
        /// </summary>
        public void Replace(ExtendedSelectableList list)
        {
            this.Clear();
            foreach (SelectableItem item in list)
                this.Add(item);
        }

        public int SelectedItensCount()
        {
            return this.Where(i => i.Selected).Count();
        }
        /// <summary>
        /// ToDictionary throws ArgumentException if source repeats an Id. Example: this list holds
        /// Ids 1, 2 and 3, and source holds 1 selected and 2 unselected; the result is 1 selected,
        /// and 2 and 3 unselected.
        /// </summary>
        public void SynchronizeWith(ExtendedSelectableList source)
        {
            var dic = source.ToDictionary(s => s.Id);

            foreach (var item in this)
                item.Selected = dic.ContainsKey(item.Id) && dic[item.Id].Selected;
        }
    }

}
