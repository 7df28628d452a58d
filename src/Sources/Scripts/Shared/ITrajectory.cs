/*
 * Describes a flight path queried by time for position, velocity, peak height and distance, with
 * inverse solves from height or distance back to time, plus deceleration state and debug drawing.
 */
using UnityEngine;

public interface ITrajectory
{
  Vector2 HorizontalVelocity { get; }

  Vector3 GetPosition( float time );
  Vector3 GetTangentialVelocity( float time );

  float GetMaxHeight();
  float GetDistance( float time );

  uint Solve( float height, out float solution1, out float solution2 );
  bool Solve( float distance, out float solution );

  bool IsDecelerating { get; }
  float TimeAtVelocityZero { get; }

  void DebugDraw( uint resolution );
  void DebugDraw( float startTime, float endTime, uint resolution );
}
