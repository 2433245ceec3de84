using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// Moves a point along a path of waypoints (world coordinates) at a constant speed in pixels per second.
    /// It waits InitialDelay seconds before starting and EndDelay seconds at each end of the path; at the last
    /// waypoint it either goes on to the first one (Wrap) or comes back along the path (Reverse).
    /// EventOnPathPaused is raised when it stops to wait, EventOnPathUnpaused when it starts moving.
    /// An actor with a kinematic body moves its body with Direction * Speed and hands the body's position back
    /// through SetPosition; without a body the actor just takes Position.
    /// </summary>
    public class WaypointController
    {
        public event EventHandler EventOnPathPaused = (s, e) => { };
        public event EventHandler EventOnPathUnpaused = (s, e) => { };

        /// <summary>
        /// Forward and reversed copies of the path. Reverse switches between them at each end, so
        /// travel always runs from index 0 upward.
        /// </summary>
        private readonly List<Vector2> _waypointsList1;
        private readonly List<Vector2> _waypointsList2;
        private bool _waypointsActiveIsList1 = true;
        private readonly WaypointEndBehaviour _endBehaviour;

        /// <summary>
        /// Index 0 is where travel begins, so the path needs at least two waypoints.
        /// </summary>
        private int _currentTargetWaypoint = 1;
        private float _startDelay;
        private readonly float _endDelay;
        private float _endDelayTimer;

        // moving (not waiting at the start or at an end)
        private bool _isActive;

        private Vector2 _position;
        private Vector2 _direction;
        private float _speed;
        private bool _directionLeftToRight = true;

        /// <summary>
        /// Where the path is relative to the actor's own position.
        /// </summary>
        public Vector2 Offset { get; set; }

        public Vector2 Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Unit vector of the current movement; zero while waiting.
        /// </summary>
        public Vector2 Direction
        {
            get { return _direction; }
        }

        public float Speed
        {
            get { return _speed; }
        }

        /// <summary>
        /// Whether the last movement went to the right.
        /// </summary>
        public bool DirectionLeftToRight
        {
            get { return _directionLeftToRight; }
        }

        /// <summary>
        /// The waypoints in the order being travelled now.
        /// </summary>
        public List<Vector2> Waypoints
        {
            get { return _waypointsActiveIsList1 ? _waypointsList1 : _waypointsList2; }
        }

        /// <summary>
        /// The waypoints are copied, so later changes to the caller's list leave the path as it is.
        /// </summary>
        public WaypointController(Vector2 startPosition, float initialDelay, List<Vector2> waypoints, float speed, WaypointEndBehaviour endBehaviour, float endDelay)
        {
            _position = startPosition;
            _startDelay = initialDelay;
            _waypointsList1 = new List<Vector2>(waypoints);
            _waypointsList2 = new List<Vector2>(waypoints);
            _waypointsList2.Reverse();
            _speed = speed;
            _endBehaviour = endBehaviour;
            _endDelay = endDelay;
        }

        public void SetPosition(Vector2 position)
        {
            _position = position;
        }

        public void Update(float elapsedTime)
        {
            // When a delay runs out mid-update, the whole elapsedTime is still used for this
            // update's step.
            if (_startDelay > 0.0f)
            {
                _startDelay -= elapsedTime;
                if (_startDelay > 0.0f)
                {
                    return;
                }
            }

            if (_endDelayTimer > 0.0f)
            {
                _endDelayTimer -= elapsedTime;
                if (_endDelayTimer > 0.0f)
                {
                    return;
                }
            }

            if (!_isActive)
            {
                _isActive = true;
                EventOnPathUnpaused(this, EventArgs.Empty);
            }

            float closeEnough = _speed > Dashboard.WaypointSpeedThreshold ? Dashboard.WaypointNextPointIsCloseEnoughFast : Dashboard.WaypointNextPointIsCloseEnoughSlow;
            float step = _speed * elapsedTime;

            Vector2 toTarget = Waypoints[_currentTargetWaypoint] - _position;
            // Snap when within the Dashboard distance or within one step, so a waypoint is never
            // overshot. E.g. speed 200 over 0.016 s gives a step of 3.2.
            if (toTarget.Length() <= closeEnough || toTarget.Length() <= step)
            {
                _position = Waypoints[_currentTargetWaypoint];
                MoveOnToNextWaypoint();
                // An end delay has just begun: stay on the end waypoint this update.
                if (!_isActive)
                {
                    return;
                }

                toTarget = Waypoints[_currentTargetWaypoint] - _position;
            }

            if (toTarget != Vector2.Zero)
            {
                _direction = Vector2.Normalize(toTarget);
                // Purely vertical movement keeps the last horizontal facing.
                if (_direction.X != 0.0f)
                {
                    _directionLeftToRight = _direction.X > 0.0f;
                }
            }

            _position += _direction * step;
        }

        private void MoveOnToNextWaypoint()
        {
            _currentTargetWaypoint++;
            if (_currentTargetWaypoint < Waypoints.Count)
            {
                return;
            }

            // end of the path
            if (_endBehaviour == WaypointEndBehaviour.Wrap)
            {
                // Wrap heads straight from the last waypoint back to the first.
                _currentTargetWaypoint = 0;
            }
            else
            {
                // Switching lists makes the current end index 0 of the other list, so the next
                // target is its index 1.
                _waypointsActiveIsList1 = !_waypointsActiveIsList1;
                _currentTargetWaypoint = 1;
            }

            // With no end delay the point keeps moving and no pause events are raised.
            if (_endDelay > 0.0f)
            {
                _endDelayTimer = _endDelay;
                _isActive = false;
                _direction = Vector2.Zero;
                EventOnPathPaused(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Waypoints, end behaviour and end delay come from the constructor, so restoring needs a
        /// controller built with the same path.
        /// </summary>
        public WaypointControllerTombStoneState GetTombStoneState()
        {
            WaypointControllerTombStoneState wctss = new WaypointControllerTombStoneState();

            wctss.IsActive = _isActive;
            wctss.Position = _position;
            wctss.Direction = _direction;
            wctss.Speed = _speed;
            wctss.WaypointsActiveIsList1 = _waypointsActiveIsList1;
            wctss.StartDelay = _startDelay;
            wctss.EndDelay = _endDelay;
            wctss.EndDelayTimer = _endDelayTimer;
            wctss.CurrentTargetWaypoint = _currentTargetWaypoint;

            return wctss;
        }

        public void SetTombStoneState(WaypointControllerTombStoneState wctss)
        {
            _isActive = wctss.IsActive;
            _position = wctss.Position;
            _direction = wctss.Direction;
            _speed = wctss.Speed;
            _waypointsActiveIsList1 = wctss.WaypointsActiveIsList1;
            _startDelay = wctss.StartDelay;
            _endDelayTimer = wctss.EndDelayTimer;
            _currentTargetWaypoint = wctss.CurrentTargetWaypoint;
        }
    }
}
