// Stand-in for Torque X's GarageGames.Torque.Core.Xml scene loading. No scene file is read: the
// level scene is made in the engine's level editor and is not part of this project. Loading says so
// and counts the objects registered from then on as the scene's, so that unloading removes them.
using System;
using System.Linq;
using GarageGames.Torque.Core;

namespace GarageGames.Torque.Core.Xml
{
    public class TorqueSceneData
    {
    }

    public class TorqueSceneLoader
    {
        private int _firstSerial = -1;

        public void Load(string sceneFile)
        {
            Console.WriteLine("scene " + sceneFile + " is not part of this project");
            _firstSerial = TorqueObjectDatabase.Instance.LastSerial + 1;
        }

        /// <summary>
        /// Unregisters the objects registered since the last Load; nothing when no scene is loaded.
        /// </summary>
        public void UnloadLastScene()
        {
            if (_firstSerial < 0)
            {
                return;
            }
            foreach (TorqueObject obj in TorqueObjectDatabase.Instance.Objects.Where(o => o._serial >= _firstSerial).ToList())
            {
                TorqueObjectDatabase.Instance.Unregister(obj);
            }
            _firstSerial = -1;
        }
    }
}
