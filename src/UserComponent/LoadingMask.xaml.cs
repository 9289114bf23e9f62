using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace daltelor.UserComponent;

/// <summary>
///     Loading mask to overlay over grid's etc.
/// </summary>
public partial class LoadingMask : UserControl
{
    private readonly DispatcherTimer animationTimer;

    /// <summary>
    ///     Default constructor.
    /// </summary>
    public LoadingMask()
    {
        this.InitializeComponent();
        // ContextIdle priority runs ticks only after layout and rendering work, so the animation
        // does not hold up the UI.
        this.animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
        this.animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 150);
    }

    /// <summary>
    ///     Start the animation timer.
    /// </summary>
    private void Start()
    {
        // The handler is attached on each start and removed on each stop; starting twice without a
        // stop would run it twice per tick.
        this.animationTimer.Tick += this.HandleAnimationTick;
        this.animationTimer.Start();
    }

    /// <summary>
    ///     Stop the animation timer.
    /// </summary>
    private void Stop()
    {
        this.animationTimer.Stop();
        this.animationTimer.Tick -= this.HandleAnimationTick;
    }

    private void HandleAnimationTick(object sender, EventArgs e)
    {
    }


    private void HandleLoaded(object sender, RoutedEventArgs e)
    {
    }

    private void SetPosition(System.Windows.Shapes.Ellipse ellipse, double offset, double posOffSet, double step)
    {
        // Places the ellipse on a circle of radius 50 centred at (50,50); with offset 0 and step 0
        // it sits at (50,100).
        ellipse.SetValue(Canvas.LeftProperty, 50.0 + Math.Sin(offset + posOffSet * step) * 50);
        ellipse.SetValue(Canvas.TopProperty, 50.0 + Math.Cos(offset + posOffSet * step) * 50);
    }

    /// <summary>
    ///     Handles the unloading of the loading mask to cleanup the animation timer.
    /// </summary>
    /// <param name="sender">The source object</param>
    /// <param name="e">The event</param>
    private void HandleUnloaded(object sender, RoutedEventArgs e)
    {
        this.Stop();
    }

    /// <summary>
    ///     Handles the changing of the visibility.
    /// </summary>
    /// <param name="sender">The source object</param>
    /// <param name="e">The event</param>
    private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var isVisible = (bool)e.NewValue;

        // The timer runs only while the mask is visible; hiding or unloading it stops the timer.
        if (isVisible)
        {
            this.Start();
        }
        else
        {
            this.Stop();
        }
    }
}
