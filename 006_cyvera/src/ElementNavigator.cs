/*
 * Walks the nodes produced by EnumerateNodes(root) forward and backward, returning only nodes that
 * pass both LR.Z with whatToShow and the filter. The current node and a before/after flag together
 * hold the position shared by NextNode and PreviousNode. Each step rescans the sequence from its
 * start to find the neighbour of the current node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ElementNavigator : INodeIterator
{
	private readonly Container root;

	private readonly wS whatToShow;

	private readonly NodeFilter2 filter;

	private readonly IEnumerable<Container> nodes;

	private Container current;

	/// <summary>
	/// True means the position sits just before current, so the next NextNode call may return
	/// current itself; false means just after it, so PreviousNode may return it instead.
	/// </summary>
	private Boolean beforeCurrent;

	public ElementNavigator(Container root, wS whatToShow, NodeFilter2 filter)
	{
		this.root = root;
		this.whatToShow = whatToShow;
		// A null filter becomes one that accepts every node, so NextNode and PreviousNode can call
		// it without a null check.
		this.filter = ((filter == null) ? (node => sS.Accept) : filter);
		this.beforeCurrent = true;
		this.nodes = ElementNavigator.EnumerateNodes(root);
		this.current = root;
	}

	public Container Root => this.root;

	public wS WhatToShow => this.whatToShow;

	public NodeFilter2 Classifier => this.filter;

	public Container CurrentItem => this.current;

	public Boolean IsBeforeCurrent => this.beforeCurrent;

	public Container NextNode()
	{
		Container target = this.current;
		bool flag = this.beforeCurrent;
		while (true)
		{
			if (!flag)
			{
				// Skips up to and including target and takes the next element; this gives null
				// when target is the last element or is not in the sequence.
				target = this.nodes.SkipWhile(node => node != target).Skip(1).FirstOrDefault();
			}
			if (target == null)
			{
				return null;
			}
			if (LR.Z(this.whatToShow, target) && this.filter(target) == sS.Accept)
			{
				break;
			}
			flag = false;
		}
		// State changes only on success; returning null leaves current and the flag as they were.
		this.beforeCurrent = false;
		this.current = target;
		return target;
	}

	public Container PreviousNode()
	{
		Container target = this.current;
		bool flag = this.beforeCurrent;
		while (true)
		{
			if (flag)
			{
				// TakeWhile stops at target, so LastOrDefault gives the element just before it, or
				// null when target is first.
				target = this.nodes.TakeWhile(node => node != target).LastOrDefault();
			}
			if (target == null)
			{
				return null;
			}
			if (LR.Z(this.whatToShow, target) && this.filter(target) == sS.Accept)
			{
				break;
			}
			flag = true;
		}
		this.beforeCurrent = true;
		this.current = target;
		return target;
	}
}
