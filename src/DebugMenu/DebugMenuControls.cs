using GameFramework.UI;
using GameFramework.reflection;

using System;

using Object = UnityEngine.Object;
using UnityEngine;


namespace GameFramework.debug.control
{
}
