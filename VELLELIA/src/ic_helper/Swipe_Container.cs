/*
 * Attaches two swipe gesture recognizers, one for each direction, to the view itself. Each
 * recognizer re-raises its swipe as SwipeLeft or SwipeRight, with the container as sender and
 * empty arguments, so subscribers learn only the direction.
 */
using System;
using Xamarin.Forms;

namespace VELLELIA.ic_helper
{
    /// <summary>
    /// Holds the page content and tells left and right swipes over it.
    /// </summary>
    public class Swipe_Container : ContentView
    {
        public event EventHandler SwipeLeft;

        public event EventHandler SwipeRight;

        public Swipe_Container()
        {
            SwipeGestureRecognizer Swipe_Left = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            // If no handler is attached, the null-conditional call makes the swipe do nothing.
            Swipe_Left.Swiped += (s, e) => SwipeLeft?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(Swipe_Left);

            SwipeGestureRecognizer Swipe_Right = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            Swipe_Right.Swiped += (s, e) => SwipeRight?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(Swipe_Right);
        }
    }
}
