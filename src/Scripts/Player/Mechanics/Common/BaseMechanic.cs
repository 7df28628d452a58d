/*
 * Base for player mechanics: a type tag plus a status whose changes to activated or deactivated
 * run the OnActivated and OnDeactivated hooks, while Init, Execute and DoDrawGizmos are empty
 * virtuals for subclasses to fill.
 */
namespace Game
{
    public abstract class BaseMechanic
    {
        protected MechanicsDefinition.MechanicType _type;
        /// <summary>
        /// Starts at eMechanic_NotCreated, the enum's zero value, so the first Activate call of
        /// either kind counts as a change and runs its hook.
        /// </summary>
        protected MechanicsDefinition.MechanicStatus _status;

        public virtual void Init(Player player)
        {
        }

        public virtual void Execute(float deltaTime)
        {
        }

        public virtual void DoDrawGizmos()
        {
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        public MechanicsDefinition.MechanicType Type
        {
            get
            {
                return _type;
            }
        }

        public MechanicsDefinition.MechanicStatus Status
        {
            get
            {
                return _status;
            }
        }

        public bool IsActivate()
        {
            return _status == MechanicsDefinition.MechanicStatus.eMechanic_Activated;
        }

        private void SetStatus(MechanicsDefinition.MechanicStatus status)
        {
            // Hooks run only on a real change, and the status is stored before the hook, so a hook
            // that calls Activate with the same value returns without recursing.
            if(_status != status)
            {
                _status = status;
                if(status == MechanicsDefinition.MechanicStatus.eMechanic_Activated)
                {
                    OnActivated();
                }
                else if(status == MechanicsDefinition.MechanicStatus.eMechanic_Deactivated)
                {
                    OnDeactivated();
                }
            }
        }

        public void Activate(bool activate)
        {
            if(activate)
            {
                SetStatus(MechanicsDefinition.MechanicStatus.eMechanic_Activated);
            }
            else
            {
                SetStatus(MechanicsDefinition.MechanicStatus.eMechanic_Deactivated);
            }
        }
    }
}
