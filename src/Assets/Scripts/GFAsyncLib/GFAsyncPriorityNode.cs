using System;
using System.Collections.Generic;

/*! \file 
 * \brief File contains GFAsyncLib::GFAsyncPriorityNode class.
 * 
 * \sa GFAsyncLib::GFAsyncPriorityNode
 */

namespace GFAsyncLib
{
/*! \brief Class allowing to perform an asynchronous prioritization between multiple GFAsyncPriorityNode objects.
 * 
 * Objects of this class are nodes that may have multiple children of this type, they are allowing to prioritize the asynchronous environment. 
 * A single node by itself cannot do prioritization in regards to other objects, 
 * but if another object of this type becomes its child, then it will prioritize asynchronous orders on itself 
 * over its asynchronous orders to the parent node. 
 * A node is typically considered active when it makes operations that takes asynchronous time to complete.
 * A node can be paused when operations currently in progress are suspended, which means the node is not active,
 * it cannot start new operations when paused.
 * 
 * Prioritization tree hierarchy, with example, from low to high priority:
 * 
\verbatim
 [Service Node] ->
 	[Context Node] ->
 		[Context Component Node A] -> 
 			[Pop-up Node] ->
 				[Music Player Handler Node] -> 
 					[Item Animator A Node] 
 				[Item Animator B Node]
 			[SubPart Context Component Node] ->
				[Item Animator C Node] 
			[Item Animator D Node]
 		[Context Component Node B] ->
 			[Item Animator E Node] 
 		[Item Animator F Node]
 	[Item Animator G Node]
\endverbatim
 *
 * GFAsyncPriorityNode::IsPaused state is propagated through the entire prioritization tree. 
 * If we pause the Context Node, then every node of the tree is paused, 
 * because every node is a child of Context Node.
 * 
 * Note that a LOT of usage of this tool cannot be done at runtime, the tree hierarchy must be set-up before 
 * asyncrhonous requests are made.
 *
 * \sa GFAsyncLib::GFAsyncTask, GFAsyncLib::GFMasterAsyncTask, GFAsyncLib::GFAsyncTaskMgr
 */
 
	public class GFAsyncPriorityNode
	{
		// Constructor/Destructor ---
		public GFAsyncPriorityNode (GFAsyncTaskMgr aAsyncTaskMgr)
		{
			// mTaskQueue must be created first. The executors' base constructor reads
			// aOwner.AsyncTaskMgr, which goes through mTaskQueue, and would throw
			// NullReferenceException if it were still null.
			mTaskQueue = new GFAsyncTaskQueue(aAsyncTaskMgr);
			mActivateNodeTaskExecutor = new ActivateNodeTaskExecutor(this);
			mDeactivateNodeTaskExecutor = new DeactivateNodeTaskExecutor(this);
		}
		
		// Interface ---
		/*! \brief Create a new task that makes a node an active state.
		 * 
		 * \sa GFAsyncLib::GFAsyncPriorityNode::PushDeactivateRequest
		 */
		public GFAsyncTask PushActivateRequest ()
		{
			// The request runs through this node's task queue. Its executor calls Activate, which
			// throws if the node is already active.
			return mTaskQueue.PushTaskRequest(mActivateNodeTaskExecutor);
		}
		
		/*! \brief Create a new task that makes a node an inactive state.
		 * 
		 * \sa GFAsyncLib::GFAsyncPriorityNode::PushActivateRequest
		 */
		public GFAsyncTask PushDeactivateRequest ()
		{
			// The executor calls Deactivate, which throws if the node is not active.
			return mTaskQueue.PushTaskRequest(mDeactivateNodeTaskExecutor);
		}
		
		/*! \brief The node state.
		 * 
		 * \return True if the node is paused. A paused node 
		 * is not allowed to start new asynchronous orders.
		 * 
		 * \sa GFAsyncLib::GFAsyncPriorityNode::IncrementCounter, GFAsyncLib::GFAsyncPriorityNode::DecrementCounter
		 */
		public bool IsPaused
		{
			get
			{
				// mCounter equals the number of active ancestors. Example: with Context Node and
				// Context Component Node A both active, Pop-up Node's counter is 2, and it stays
				// paused until both have deactivated.
				return (mCounter != 0);
			}
		}
		
		/*! \brief Add a new child to a node.
		 * 
		 * \sa DecrementChildrenCounters, IncrementChildrenCounters
		 */
		public void AddChild (GFAsyncPriorityNode aChild)
		{
			if(aChild == null)
				throw new ArgumentNullException("aChild");
			
			// Counters are not applied retroactively. Linking under an active or paused node would
			// leave the child without increments that a later decrement would still remove.
			if(mIsNodeActive || aChild.mIsNodeActive)
				throw new InvalidOperationException("The current node and the child node must be inactive to perform this operation.");
			
			if(mCounter>0 || aChild.mCounter>0)
				throw new InvalidOperationException("The current node or the child node cannot be paused to perform this operation.");
			
			// Duplicates are not rejected, so a child added twice receives two increments per
			// activation of this node.
			mChildren.Add(aChild);
		}
		
		// Properties ---
		public GFAsyncTaskMgr AsyncTaskMgr { get { return mTaskQueue.AsyncTaskMgr; } }
		
		// Redefinable members ---
		
		/*! \brief Pause operation method for this node.
		 * 
		 * Pausing happens only if the node is active.
		 * 
		 * \return Task for pausing action.
		 * 
		 * \sa Resume
		 */
		protected virtual GFAsyncTask Pause ()
		{
			// Called when the counter goes from zero to one, whether or not this node is itself
			// active. The default completes at once.
			return mTaskQueue.AsyncTaskMgr.DoneInstance;
		}
		
		/*! \brief Resume operation method for this node.
		 * 
		 * Resuming happens only if the node is active.
		 * 
		 * \return Task for resuming action.
		 * 
		 * \sa Pause
		 */
		protected virtual GFAsyncTask Resume ()
		{
			return mTaskQueue.AsyncTaskMgr.DoneInstance;
		}
		
		// Private members ---
		private GFAsyncTask Activate ()
		{
			if(mIsNodeActive)
				throw new InvalidOperationException("Node is already active.");
			
			mIsNodeActive = true;
			
			// Activation pauses descendants, not this node. Each child's counter goes up, and each
			// child passes the increment on to its own children.
			return IncrementChildrenCounters();
		}
		
		private GFAsyncTask Deactivate ()
		{
			if(!mIsNodeActive)
				throw new InvalidOperationException("Node is not active.");
			
			mIsNodeActive = false;
			
			// Children resume only when their counter falls back to zero, since other active
			// ancestors may still hold them.
			return DecrementChildrenCounters();
		}
		
		private GFAsyncTask IncrementCounter ()
		{
			// Throws while an activate or deactivate request of this node is still pending in its
			// queue.
			if(mTaskQueue.AreTasksPending())
				throw new InvalidOperationException("Cannot increment the counter of this node while an operation is pending on it.");
			
			GFAsyncTaskGroup taskGroup = new GFAsyncTaskGroup(AsyncTaskMgr);
			
			mCounter++;
			// Only the zero-to-one transition pauses; further increments only propagate.
			if(mCounter == 1) // from zero to one
				taskGroup.AddTask(Pause());
			
			// Propagates on every increment, not just the first, so descendants count every active
			// ancestor.
			taskGroup.AddTask(IncrementChildrenCounters());
			taskGroup.CreationDone();
			
			// The group completes when Pause and all descendant increments complete, and fails if
			// any of them fails.
			return taskGroup;
		}
		
		private GFAsyncTask DecrementCounter ()
		{
			if(mTaskQueue.AreTasksPending())
				throw new InvalidOperationException("Cannot decrement the counter of this node while an operation is pending on it.");
			
			GFAsyncTaskGroup taskGroup = new GFAsyncTaskGroup(AsyncTaskMgr);
			
			// Must only follow a matching increment, because mCounter is unsigned and would wrap
			// from zero.
			mCounter--;
			if(mCounter == 0) // from one to zero
				taskGroup.AddTask(Resume());
			
			taskGroup.AddTask(DecrementChildrenCounters());
			taskGroup.CreationDone();
			
			return taskGroup;
		}
		
		private GFAsyncTask IncrementChildrenCounters()
		{	
			GFAsyncTaskGroup taskGroup = new GFAsyncTaskGroup(AsyncTaskMgr);
			
			// With no children, the group is done as soon as CreationDone runs.
			for(int i=0; i<mChildren.Count; i++)
				taskGroup.AddTask(mChildren[i].IncrementCounter());
			
			taskGroup.CreationDone();
			
			return taskGroup;
		}
		
		private GFAsyncTask DecrementChildrenCounters()
		{
			GFAsyncTaskGroup taskGroup = new GFAsyncTaskGroup(AsyncTaskMgr);
			
			for(int i=0; i<mChildren.Count; i++)
				taskGroup.AddTask(mChildren[i].DecrementCounter());
			
			taskGroup.CreationDone();
			
			return taskGroup;
		}
		
		/// <summary>
		/// Adapts Activate to the executor interface so it can be queued. The task it returns
		/// becomes the executor's task.
		/// </summary>
		private class ActivateNodeTaskExecutor : GFAsyncTaskExecutor
		{
			public ActivateNodeTaskExecutor (GFAsyncPriorityNode aOwner) : base (aOwner.AsyncTaskMgr)
			{
				mOwner = aOwner;
			}
			
			protected override GFAsyncTask Execute ()
			{
				return mOwner.Activate();
			}
			
			private GFAsyncPriorityNode mOwner;
		}
		
		private class DeactivateNodeTaskExecutor : GFAsyncTaskExecutor
		{
			public DeactivateNodeTaskExecutor (GFAsyncPriorityNode aOwner) : base (aOwner.AsyncTaskMgr)
			{
				mOwner = aOwner;
			}
			
			protected override GFAsyncTask Execute ()
			{
				return mOwner.Deactivate();
			}
			
			private GFAsyncPriorityNode mOwner;
		}
		
		private bool mIsNodeActive;
		private uint mCounter;
		private GFAsyncTaskQueue mTaskQueue;
		private ActivateNodeTaskExecutor mActivateNodeTaskExecutor;
		private DeactivateNodeTaskExecutor mDeactivateNodeTaskExecutor;
		private List<GFAsyncPriorityNode> mChildren = new List<GFAsyncPriorityNode>();
	}
}
