/*
 * Turns a Device value into the concrete controller for a ball, pitcher, batter, fielder
 * dispatcher or runner dispatcher. Device.Ai always yields the AI variant, and any other device
 * yields the network variant when the object is a network observer or the user variant otherwise.
 * Fielder and runner controllers have one class each, so the device is passed in, or reduced to a
 * flag, instead of choosing a type. Each call builds a new instance, and the factory keeps no
 * reference to it.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class ControllerFactory
    {
        public static BallController CreateBallController(Baseball obj, Device device)
        {
            BallController component;
            switch (device)
            {
                // The AI ball controller takes no constructor arguments; it reads the ball and its
                // pitch data from the game model when pitching starts.
                case Device.Ai: component = new AiBallController(); break;
                default:
                    if (obj.IsNetworkObserver) { component = new NetworkBallController(); }
                    else { component = new UserBallController(); }
                    break;
            }
            return component;
        }
        public static FielderController CreateFielderController(Fielder obj, Device device)
        {
            return new FielderController(obj, device);
        }
        public static PitcherController CreatePitcherController(Fielder obj, Device device)
        {
            PitcherController component = null;
            switch (device)
            {
                case Device.Ai:
                    component = new AiPitcherController(obj);
                    break;
                default:
                    if (obj.IsNetworkObserver) { component = new NetworkPitcherController(obj); }
                    else { component = new UserPitcherController(obj); }
                    break;
            }
            return component;
        }

        public static BatterController CreateBatterController(Runner obj, Device device)
        {
            BatterController component = null;
            switch (device)
            {
                case Device.Ai: component = new AiBatterController(obj); break;
                default:
                    if (obj.IsNetworkObserver) { component = new NetworkBatterController(obj); }
                    else { component = new UserBatterController(ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main), obj); }
                    break;
            }
            return component;
        }

        public static RunnerController CreateRunnerController(Runner obj, Device device)
        {
            // The flag is true for every device except Device.Ai, so user, network and other
            // non-AI devices all produce the same runner controller setup.
            return new RunnerController(obj, device != Device.Ai);
        }

        public static FielderDispatcherController CreateFielderDispatcherController(FielderDispatcher obj, Device device)
        {
            FielderDispatcherController component = null;
            switch (device)
            {
                case Device.Ai: component = new AiFielderDispatcherController(obj); break;
                default:
                    // The network and user dispatcher constructors receive the device, while the
                    // AI dispatcher receives only the dispatcher object.
                    if (obj.IsNetworkObserver) { component = new NetworkFielderDispatcherController(obj, device); }
                    else { component = new UserFielderDispatcherController(obj, device); }
                    break;
            }
            return component;
        }

        public static RunnerDispatcherController CreateRunnerDispatcherController(RunnerDispatcher obj, Device device)
        {
            RunnerDispatcherController component;
            switch (device)
            {
                case Device.Ai: component = new AiRunnerDispatcherController(obj); break;
                default:
                    if (obj.IsNetworkObserver) { component = new NetworkRunnerDispatcherController(obj); }
                    else { component = new UserRunnerDispatcherController(obj, device); }
                    break;
            }
            return component;
        }
    }
}
