/*
 * Extension helpers for List<T>: a batch removal by original indices, and Filter, a lazy view that
 * re-runs its predicate over the live list. A Filter holds the list itself, not a copy, so its
 * results follow later changes to the list. Each of its queries enumerates afresh, which makes
 * Count and the indexer linear in the list size.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFramework {
    public static class ListExtension {
        /// <summary>
        /// Removes the items found at the given indices (indices of the list before any removal).
        /// </summary>
        public static void Remove<T>(this List<T> list, List<int> indices) {
            // Sorting a copy leaves the caller's index list untouched.
            List<int> sortedIndices = new List<int>(indices);
            sortedIndices.Sort();
            // Removing from the highest index down keeps the lower indices valid: indices {1, 3}
            // on [a, b, c, d] remove d, then b, leaving [a, c]. A duplicate index removes twice:
            // {1, 1} on [a, b, c] removes b and then c.
            for (int i = sortedIndices.Count - 1; i >= 0; i--) {
                list.RemoveAt(sortedIndices[i]);
            }
        }

        /// <summary>
        /// A live view on the items of a list that match a predicate, in the list order or in reverse order.
        /// </summary>
        public class Filter<T> : IEnumerable<T> {
            private readonly List<T> _list;
            private readonly Predicate<T> _predicate;
            private readonly bool _reverse;

            public Filter(List<T> list, Predicate<T> predicate) : this(list, predicate, false) {
            }

            public Filter(List<T> list, Predicate<T> predicate, bool reverse) {
                _list = list;
                _predicate = predicate;
                _reverse = reverse;
            }

            /// <summary>
            /// Walks the whole list, so the cost depends on the list size, not on how many items
            /// match.
            /// </summary>
            public int Count {
                get {
                    int count = 0;
                    foreach (T item in this) {
                        count++;
                    }
                    return count;
                }
            }

            /// <summary>
            /// Returns at the first match, without walking the rest of the list.
            /// </summary>
            public bool Empty {
                get {
                    foreach (T item in this) {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// index counts matching items only: with [1, 2, 3, 4] and an even-number predicate,
            /// index 1 yields 4. A negative or too-large index walks the whole list and then
            /// throws.
            /// </summary>
            public T this[int index] {
                get {
                    int current = 0;
                    foreach (T item in this) {
                        if (current == index) {
                            return item;
                        }
                        current++;
                    }
                    throw new ArgumentOutOfRangeException("index");
                }
            }

            public bool Exists(Predicate<T> match) {
                foreach (T item in this) {
                    if (match(item)) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The last matching item, or the default value when none matches.
            /// </summary>
            public T Last() {
                T last = default(T);
                foreach (T item in this) {
                    last = item;
                }
                return last;
            }

            /// <summary>
            /// Returns a snapshot copy; unlike the filter itself, the returned list does not follow
            /// later changes.
            /// </summary>
            public List<T> List() {
                List<T> result = new List<T>();
                foreach (T item in this) {
                    result.Add(item);
                }
                return result;
            }

            /// <summary>
            /// The index loop re-reads _list.Count at each step and has no version check. Unlike
            /// List's own enumerator, it throws nothing if the list changes mid-enumeration and
            /// simply sees the current contents.
            /// </summary>
            public IEnumerator<T> GetEnumerator() {
                if (_reverse) {
                    for (int i = _list.Count - 1; i >= 0; i--) {
                        if (_predicate(_list[i])) {
                            yield return _list[i];
                        }
                    }
                }
                else {
                    for (int i = 0; i < _list.Count; i++) {
                        if (_predicate(_list[i])) {
                            yield return _list[i];
                        }
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }
        }
    }
}
