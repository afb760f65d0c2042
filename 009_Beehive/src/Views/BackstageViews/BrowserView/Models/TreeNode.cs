/*
 * Wraps one INode, held in Current, as a node of a browsable hierarchy and exposes its name,
 * thumbnail, detail flags and UI state as observable properties. A node whose container reports
 * children starts with a single null placeholder in TreeNodes, which IsTreeNodesUnInitialized
 * detects. AddChild, AddChildren and RemoveChild work on the base Children collection instead, and
 * each child they create shares this node's container and points back to it as Parent. IsBusy
 * counts nested busy periods, and indicator items from the container's adapters are rebuilt on the
 * dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Beehive.Models.SortableCollectionComponent;
using Galvonia.Base;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Application.Progress;
using Honeycomb.Sdk.v1_0.Adapter.Security;
using Honeycomb.Sdk.v1_0.Adapter.Service;
using Honeycomb.Sdk.v1_0.Adapter.Service.Nodes;
using Honeycomb.Sdk.v1_1.Adapter.View.Embedded;
using Honeycomb.Sdk.v1_2.Adapter.View.Embedded;
using Microsoft.Practices.ObjectBuilder2;
using NLog;
using SortDirection = Beehive.Models.SortableCollectionComponent.SortDirection;

namespace Beehive.Views.BackstageViews.BrowserView.Models
{
    /// <summary>
    /// used by the inspect and modal browser to display and interact with nodes and folders
    /// </summary>
    public class TreeNode : ObservableHierarchy<INode, TreeNode>, IComparable<TreeNode>
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IHoneycombContainer _honeycombContainer;
        /// <summary>
        /// The placeholder is a null entry. IsTreeNodesUnInitialized compares against it by
        /// reference, so a real TreeNode is never taken for the placeholder.
        /// </summary>
        public static readonly TreeNode EmptyPlaceHolderTreeNode = null;
        /// <summary>
        /// Serves as a counter: its depth is the number of IsBusy = true settings still
        /// outstanding, and the stored values are never read.
        /// </summary>
        private readonly Stack<bool> _isBusyStack;

        public ObservableCollection<IEmbeddedTileItem> EmbeddedTileIndicatorItems { get; set; }

        public IServiceCRUDable GetParentService()
        {
            return (Current as IParentService)?.ParentService;
        }

        public TreeNode Parent { get; }

        public SortableObservableCollection<TreeNode> TreeNodes { get; set; }

        /// <summary>
        /// Thumbnail and IconPathData read the same Data field, which is either a BitmapImage or a
        /// string, so at most one of the two is non-null.
        /// </summary>
        public BitmapImage Thumbnail => (Current as IHasThumbnail)?.Data as BitmapImage;

        public string IconPathData => (Current as IHasThumbnail)?.Data as string;

        /// <summary>
        /// IsLoading and IsLoaded are plain auto-properties and raise no change notification,
        /// unlike the flags below that use Get and Set.
        /// </summary>
        public bool IsLoading { get; set; }

        public bool IsLoaded { get; set; }

        public bool IsNodeExpanded
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsNodeSelected
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsEditing
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }


        /// <summary>
        /// Each true pushes and each false pops, and IsBusy is raised only when the depth goes from
        /// 0 to 1 or from 1 to 0. Example: setting true, true, then false leaves a depth of 1 after
        /// one notification. A second false reaches 0 and notifies again, and a false at depth 0 is
        /// ignored. The notification is sent on the dispatcher thread when the setter runs on
        /// another thread.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusyStack.Count > 0; }
            set
            {
                var changed = false;
                if (value)
                {
                    _isBusyStack.Push(true);
                    if (_isBusyStack.Count == 1)
                        changed = true;
                }
                else if (_isBusyStack.Count > 0)
                {
                    _isBusyStack.Pop();
                    if (_isBusyStack.Count == 0)
                        changed = true;
                }

                if (changed)
                {
                    if (Dispatcher.CheckAccess())
                        RaisePropertyChanged(nameof(IsBusy));
                    else
                        Dispatcher.Invoke(() => RaisePropertyChanged(nameof(IsBusy)));
                }
            }
        }

        
        public bool IsCurrentLeaf
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowMiniFolderIcon
        {
            get
            {
                var item = Current as IContainer;
                if (item == null)
                    return false;

                // A RootNode container shows the icon even when it reports no children, and a node
                // whose Current is not an IContainer never shows it.
                return item is RootNode || item.HasChildren;
            }
        }

        public bool HasCreationDetails
        {
            get
            {
                if (Current is ICreationDetails item)
                {
                    // An unset date equals default(DateTime), which is DateTime.MinValue, so any
                    // recorded date counts as details being present.
                    return item.CreationDate > default(DateTime);
                }
                return false;
            }
        }

        public bool HasExecutionDetails
        {
            get
            {
                if (Current is IExecutionDetails item)
                {
                    return item.LastExecutionDate > default(DateTime);
                }
                return false;
            }
        }

        /// <summary>
        /// gets if this tree node has children
        /// </summary>
        /// <value><c>true</c> if this instance has children; otherwise, <c>false</c>.</value>
        public virtual bool HasChildren
        {
            get
            {
                // The container's own flag wins. Children is consulted only when Current is not an
                // IContainer or is null.
                return (Current as IContainer)?.HasChildren ??
                    Children.Any();
            }
            private set
            {
                var item = Current as IContainer;
                if (item == null) return;

                item.HasChildren = value;

                if (!IsInDesignModeStatic)
                {
                    RaisePropertyChanged(nameof(HasChildren));
                }
            }
        }

        /// <summary>
        /// gets if this tree node's children collection hasn't been intialized
        /// </summary>
        public bool IsTreeNodesUnInitialized
        {
            get
            {
                // True only while TreeNodes holds exactly one entry and that entry is the null
                // placeholder.
                return TreeNodes != null && TreeNodes.Count == 1 && ReferenceEquals(TreeNodes[0], EmptyPlaceHolderTreeNode);
            }
        }

        /// <summary>
        /// gets or sets the name of this node
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name
        {
            get
            {
                if (Current == null)
                {
                    return string.Empty;
                }
                return Current.Name;
            }
            set
            {
                // Writes through to the wrapped node. The change notification and leaving edit
                // mode are skipped in design mode.
                Current.Name = value;

                if (!IsInDesignModeStatic)
                {
                    RaisePropertyChanged(nameof(Name));
                    IsEditing = false;
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNode"/> class with a given name
        /// </summary>
        /// <param name="i_HoneycombContainer">The honeycomb container.</param>
        /// <param name="i_Current">The i_current.</param>
        /// <param name="i_Parent">The i_parent.</param>
        public TreeNode(IHoneycombContainer i_HoneycombContainer, INode i_Current, TreeNode i_Parent = null) : base(i_Current)
        {
            _honeycombContainer = i_HoneycombContainer;
            _isBusyStack = new Stack<bool>();

            Parent = i_Parent;
            IsVisible = true;

            TreeNodes = new SortableObservableCollection<TreeNode>()
                            {
                                SortDescription = new SortDescription
                                                      {
                                                          Direction = SortDirection.Ascending,
                                                          PropertyName = "Name"
                                                      }
                            };

            // Relies on Current, which the base constructor has already set, so a node whose
            // container reports children gets the placeholder entry right away.
            if (HasChildren)
            {
                TreeNodes.Add(EmptyPlaceHolderTreeNode);
            }
            // Must come after _honeycombContainer is assigned, because the rebuild reads its
            // Adapters.
            UpdateTileIndicatorItems();
        }

        public void UpdateTileIndicatorItems()
        {
            // Runs through Dispatcher.Invoke, so the caller waits while the dispatcher thread does
            // the work. The collection is replaced on every call. Each adapter that implements
            // IEmbeddedTileItems contributes its IEmbeddedTileIndicatorItem entries whose
            // ValidateMouseOver accepts the innermost node of Current. The change notification is
            // raised only when at least one such adapter exists.
            Dispatcher.Invoke(() =>
                {
                    EmbeddedTileIndicatorItems = new ObservableCollection<IEmbeddedTileItem>();
                    var embeddedTileItems = new Collection<IEmbeddedTileItems>(GetEmbeddedTileItems<IEmbeddedTileItems>(_honeycombContainer.Adapters));
                    if (embeddedTileItems.Any())
                    {
                        embeddedTileItems.AsParallel().ForEach(i_Items =>
                        {
                            i_Items.Items.Where(i_X =>
                                    i_X is IEmbeddedTileIndicatorItem)
                                    .ToList().AsParallel()
                                    .ForEach(i_ActItem =>
                                        {
                                            var innerNode = GetInnerNode(Current);
                                            if (i_ActItem.ValidateMouseOver(innerNode))
                                            {
                                                EmbeddedTileIndicatorItems.Add(i_ActItem);
                                            }
                                        });
                        });
                        RaisePropertyChanged(nameof(EmbeddedTileIndicatorItems));
                    }
                });
        }

        private List<T> GetEmbeddedTileItems<T>(IEnumerable<IAdapter> i_Adapters)
        {
            return i_Adapters.OfType<T>().ToList();
        }

        /// <summary>
        /// Follows the InnerNode chain until it reaches a node that is not an IInnerNode or has no
        /// inner node. Example: A wrapping B wrapping C returns C, and a plain node returns itself.
        /// </summary>
        private INode GetInnerNode(INode i_NodeCurrent)
        {
            var node = i_NodeCurrent;
            while (node is Honeycomb.Sdk.v1_1.Adapter.Service.Nodes.IInnerNode innerNode && innerNode.InnerNode != null)
            {
                node = innerNode.InnerNode;
            }

            return node;
        }

       public void RefreshTreeNodes()
        {
            // An empty property name is the INotifyPropertyChanged convention for "all properties
            // changed"; TreeNodes is then named explicitly as well.
            RaisePropertyChanged("");
            RaisePropertyChanged("TreeNodes");
        }

        public void AddChildren(IEnumerable<INode> i_ChildNodes)
        {
            // A null sequence is ignored. Otherwise each child gets this node as Parent and shares
            // the container, and a single Children notification covers the whole batch.
            if (i_ChildNodes == null) return;

            var lstTreeNodes = i_ChildNodes.Select(i_X => new TreeNode(_honeycombContainer, i_X, this)).ToList();
            Children.AddRange(lstTreeNodes);
            RaisePropertyChanged(nameof(Children));
        }

        public TreeNode AddChild(INode i_ChildNode)
        {
            var treeNode = new TreeNode(_honeycombContainer, i_ChildNode, this);
            Children.Add(treeNode);
            RaisePropertyChanged(nameof(Children));

            return treeNode;
        }

        public void RemoveChild(TreeNode i_ChildNode)
        {
            Children.Remove(i_ChildNode);
            RaisePropertyChanged(nameof(Children));
        }

        /// <summary>
        /// Yields the nearest ancestor first by recursing on each parent. Example: for root → A →
        /// B, B.Ancestors() yields A, then root. Passing a node starts from that node's parent
        /// instead of this one's.
        /// </summary>
        public IEnumerable<TreeNode> Ancestors(TreeNode i_Node = null)
        {
            var parent = i_Node == null ? Parent : i_Node.Parent;

            if (parent != null)
            {
                yield return parent;

                foreach (TreeNode ancestor in Ancestors(parent))
                {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format("{0} Children:{1}", Name, Children.Count);
        }

        public int CompareTo(TreeNode i_Other)
        {
            // Ordinal comparison orders by character code, so uppercase sorts before lowercase:
            // "Zeta" comes before "alpha".
            return string.Compare(Name, i_Other.Name, StringComparison.Ordinal);
        }

        public void Refresh()
        {
            RaisePropertyChanged("");
            RaisePropertyChanged("HasChildren");
        }

        public async Task RefreshThumbnail()
        {
            // The service is looked up on the parent node's Current, not on this node. Loading
            // runs on the thread pool with a null first argument.
            if (Parent.GetParentService() is IServiceThumbnailLoad service)
            {
                try
                {
                    await Task.Run(() => service.ThumbnailLoad(null, Current as IHasThumbnail));
                }
                catch (Exception e)
                {
                    // Load failures are logged and swallowed, so the property refresh below still
                    // runs.
                    _logger.Error(e);
                }
            }

            RaisePropertyChanged("");
            RaisePropertyChanged("HasChildren");
        }
    }
}
