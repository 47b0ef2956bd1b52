/*
 * Copies objects property by property through reflection, and copies lists of them element by
 * element. Clone(T, ref T) does the per-object work. It writes each source property into the
 * target property at the same position, cloning ICloneable values, and then gives list and
 * dictionary properties their own instance filled with copied elements. Every other overload
 * builds each element with Clone(T). The list overloads without a target return a new list, and
 * those with a ref target clear and refill the list passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Domain.service {

    public class CloneObject<T> where T : new() {

        /// <summary>
        /// Pairs properties by position, so source and target must expose the same properties in
        /// the same order, which holds when both are T. Values that do not implement ICloneable,
        /// including reference types other than lists and dictionaries, are copied by reference.
        /// </summary>
        public static void Clone(T source, ref T target) {

            PropertyInfo[] tProperties = target.GetType().GetProperties();
            int i = 0;

            foreach (var property in source.GetType().GetProperties()) {

                // Properties whose type implements ICloneable, such as string or arrays, get
                // value.Clone(). A null value is not written, so the target keeps what it had.
                Type varType = property.PropertyType.GetInterface("ICloneable", true);

                if (varType != null) {
                    ICloneable obj = (ICloneable) property.GetValue(source, null);
                    if (obj != null) if (tProperties[i].CanWrite) tProperties[i].SetValue(target, obj.Clone(), null);
                }
                else {
                    if (tProperties[i].CanWrite) tProperties[i].SetValue(target, property.GetValue(source, null), null);
                }

                // Strings are IEnumerable too and land here. Lists and dictionaries copied by
                // reference above are given a new instance of the same type here, and their
                // elements are cloned into the target's own collection.
                Type IEnumVar = property.PropertyType.GetInterface("IEnumerable", true);
                // An array property passes through both branches. Its ICloneable Clone gives the
                // target a new array holding the same elements, and since that array is not the
                // source instance, the IList branch then replaces each ICloneable element with its
                // clone in place.
                if (IEnumVar != null) {

                    IEnumerable objCollection = (IEnumerable) property.GetValue(source, null);
                    Type IsIList = tProperties[i].PropertyType.GetInterface("IList", true);
                    Type IsIDictionary = tProperties[i].PropertyType.GetInterface("IDictionary", true);
                    int j = 0;

                    if (IsIList != null) {
                        IList list = (IList) tProperties[i].GetValue(target, null);
                        // A new instance is made only when the property can be written, the list
                        // is not fixed-size and its type has a parameterless constructor.
                        // Otherwise the shared list is kept, and the copy loop below is skipped
                        // because list and source are the same object.
                        if (list != null && ReferenceEquals(list, objCollection) && tProperties[i].CanWrite
                            && !list.IsFixedSize && list.GetType().GetConstructor(Type.EmptyTypes) != null) {
                            list = (IList) Activator.CreateInstance(list.GetType());
                            tProperties[i].SetValue(target, list, null);
                        }
                        if (objCollection != null && list != null && !ReferenceEquals(list, objCollection)) {
                            foreach (object obj in objCollection) {
                                varType = obj == null ? null : obj.GetType().GetInterface("ICloneable", true);
                                object item = obj;
                                if (varType != null) {
                                    ICloneable cloneableObj = (ICloneable) obj;
                                    // Writes into the target's own collection, so the source's
                                    // elements are left as they are. Elements that are not
                                    // cloneable keep their index.
                                    item = cloneableObj.Clone();
                                }

                                // Indices below Count exist only in a list the target already
                                // held. There a cloneable element is overwritten and any other
                                // element is left in place. Example: target [x, y] and source [a,
                                // b, c], with only b cloneable, give [x, clone of b, c].
                                if (j < list.Count) { if (varType != null) list[j] = item; }
                                else if (!list.IsFixedSize) list.Add(item);
                                j++;
                            }
                        }
                    }
                    else if (IsIDictionary != null) {
                        IDictionary idic = (IDictionary) tProperties[i].GetValue(target, null);
                        if (idic != null && ReferenceEquals(idic, objCollection) && tProperties[i].CanWrite
                            && idic.GetType().GetConstructor(Type.EmptyTypes) != null) {
                            idic = (IDictionary) Activator.CreateInstance(idic.GetType());
                            tProperties[i].SetValue(target, idic, null);
                        }
                        j = 0;
                        if (objCollection != null && idic != null && !ReferenceEquals(idic, objCollection)) {
                            // The target's dictionary is a separate instance from the one being
                            // enumerated, so assigning through its indexer leaves the source as is.
                            foreach (DictionaryEntry de in objCollection) {
                                varType = de.Value == null ? null : de.Value.GetType().GetInterface("ICloneable", true);
                                if (varType != null) {
                                    ICloneable cloneableObj = (ICloneable) de.Value;
                                    idic[de.Key] = cloneableObj.Clone();
                                }
                                else if (!idic.Contains(de.Key)) idic[de.Key] = de.Value;

                                j++;
                            }
                        }
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Fields that the property loop does not write keep the values the parameterless
        /// constructor gave them.
        /// </summary>
        public static T Clone(T source) {
            T target = new T();
            Clone(source, ref target);
            return target;
        }

        public static List<T> CloneList(List<T> source) {
            return source.Select(c => CloneObject<T>.Clone(c)).ToList();
        }

        public static List<T> Clone(List<T> source) {
            CloneObject<T> cloneList = new CloneObject<T>();
            return cloneList.clone(source);
        }

        public static BindingList<T> Clone(BindingList<T> source) {
            CloneObject<T> cloneList = new CloneObject<T>();
            return cloneList.clone(source);
        }

        /// <summary>
        /// Uses CloneObject&lt;SelectableItem&gt; whatever T is, so SelectableItem must meet the
        /// new() constraint, and every element of source must be a SelectableItem, because the
        /// foreach casts to it.
        /// </summary>
        public static selectable.SelectableList Clone(selectable.SelectableList source) {
            CloneObject<selectable.SelectableItem> cloneList = new CloneObject<selectable.SelectableItem>();
            return cloneList.clone(source);
        }

        /// <summary>
        /// Refills the list passed in rather than replacing it, so every holder of that list sees
        /// the clones. target must not be null, and it must not be source itself, because Clear
        /// runs before source is read and would leave it empty.
        /// </summary>
        public static void Clone(List<T> source, ref List<T> target) {
            CloneObject<T> cloneList = new CloneObject<T>();
            cloneList.clone(source, ref target);
        }

        /// <summary>
        /// On a BindingList, Clear and each Add raise ListChanged, so bound views refresh while the
        /// list is refilled.
        /// </summary>
        public static void Clone(BindingList<T> source, ref BindingList<T> target) {
            CloneObject<T> cloneList = new CloneObject<T>();
            cloneList.clone(source, ref target);
        }

        public static void Clone(selectable.SelectableList source, ref selectable.SelectableList target) {
            CloneObject<selectable.SelectableItem> cloneList = new CloneObject<selectable.SelectableItem>();
            cloneList.clone(source, ref target);
        }

        /// <summary>
        /// The instance carries no state; the static overloads create one only to reach these
        /// private helpers.
        /// </summary>
        private List<T> clone(List<T> source) {
            List<T> lista = new List<T>();
            foreach (T t in source) {
                lista.Add(CloneObject<T>.Clone(t));
            }

            return lista;
        }

        private BindingList<T> clone(BindingList<T> source) {
            BindingList<T> lista = new BindingList<T>();
            foreach (T t in source) {
                lista.Add(CloneObject<T>.Clone(t));
            }

            return lista;
        }

        private selectable.SelectableList clone(selectable.SelectableList source) {
            selectable.SelectableList lista = new selectable.SelectableList();
            foreach (selectable.SelectableItem t in source) {
                lista.Add(CloneObject<selectable.SelectableItem>.Clone(t));
            }

            return lista;
        }

        private void clone(List<T> source, ref List<T> target) {
            target.Clear();
            foreach (T t in source) {
                target.Add(CloneObject<T>.Clone(t));
            }
        }

        private void clone(BindingList<T> source, ref BindingList<T> target) {
            target.Clear();
            foreach (T t in source) {
                target.Add(CloneObject<T>.Clone(t));
            }
        }

        private void clone(selectable.SelectableList source, ref selectable.SelectableList target) {
            target.Clear();
            foreach (selectable.SelectableItem t in source) {
                target.Add(CloneObject<selectable.SelectableItem>.Clone(t));
            }
        }
    }
}
