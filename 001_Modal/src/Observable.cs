/*
 * Keeps observers in a list and calls OnNotify on each one in the order they were added; an
 * observer added twice is notified twice, and RemoveObserver removes one entry.
 */
using System;
using System.Collections.Generic;

public class Observable
{
	List<IObserver> observers = new List<IObserver>();

	public Observable(){}

	public void NotifyObservers()
	{
		foreach (var observer in observers)
		{
			observer.OnNotify();
		}
	}

	public void AddObserver(IObserver observer)
	{
		observers.Add(observer);
	}

	public void RemoveObserver(IObserver observer)
	{
		observers.Remove(observer);
	}
}
