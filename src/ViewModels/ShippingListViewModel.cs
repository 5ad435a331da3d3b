/*
 * Builds and keeps the list of shipping entries for one building. Each shipping model is wrapped
 * in a child view model, and that child's ship, close and boost commands are relayed as events
 * carrying the model. The list is rebuilt whenever the building's shipping collection reports an
 * update, so the constructor subscribes and Dispose unsubscribes. Shiped marks a finished entry
 * and spawns a truck mob at the building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;

namespace President.ViewModels
{

    public class ShippingListViewModel : BasicViewModel
    {
        private UserModel m_user;
        private BuildingModel m_building;
        private ShippingPassiveSkill m_skill;
        private List<ShippingViewModel> m_shippings;

        public ShippingListViewModel(UserModel user, BuildingModel building)
        {
            m_user = user;
            m_building = building;
            m_building.shippings.OnUpdate += ResetShipping;
            // Takes the building's first passive skill of shipping type, if any, for its truck
            // override used in Shiped.
            m_skill = m_building.availablePassiveSkills.FirstOrDefault(x => x.descDef.identifier == PassiveSkillType.SHIPPING) as ShippingPassiveSkill;

            // With no shippings held yet, the list is fetched first and built in the callback;
            // otherwise it is built at once.
            if (!m_building.shippings.Any())
            {
                this.RequestShipping();
            }
            else
            {
                this.ResetShipping();
            }
        }

        public event Action<ShippingModel> OnShip = (ShippingModel s) => { };

        public event Action<ShippingModel> OnCancel = (ShippingModel s) => { };

        public event Action<ShippingModel> OnBoost = (ShippingModel s) => { };

        public override void Dispose()
        {
            m_building.shippings.OnUpdate -= ResetShipping;
        }

        public void RequestShipping()
        {
            m_building.shippings.RequestShippingList(ResetShipping);
        }

        public void ResetShipping()
        {
            m_shippings = m_building.shippings.Select(x => new ShippingViewModel(m_user, x, this)).ToList();

            foreach (var vm in m_shippings)
            {
                // Copies the loop variable so each handler below refers to its own entry.
                var shipping = vm;
                vm.OnShip += () =>
                {
                    OnShip(shipping.model);
                };

                vm.OnClose += () =>
                {
                    // A close after the entry completed is ignored, so a finished shipping is
                    // never reported as cancelled.
                    if (shipping.completed)
                    {
                        return;
                    }
                    shipping.canceled = true;
                    OnCancel(shipping.model);
                };

                vm.OnBoost += () =>
                {
                    OnBoost(shipping.model);
                };
            }
            SetDirty();
        }

        public IEnumerable<ViewModel> shippings
        {
            get
            {
                // Until the first build finishes, an empty sequence is returned instead of null.
                return m_shippings ?? Enumerable.Empty<ViewModel>().Cast<ViewModel>();
            }
        }

        public void Shiped(ShippingModel shippingModel)
        {
            // Matching is by reference, so the model passed in must be the very instance held in
            // the list; First throws if none matches.
            var target = m_shippings.First(x => ReferenceEquals(x.model, shippingModel));

            target.m_rewardEffect = target.model.rewards.ToList();
            target.completed = true;
            target.SetDirty();

            MobDef mobDef = MobDef.GetTruck();

            // The default truck is used unless the shipping skill supplies its own truck mob.
            if (m_skill.shippingParam.truckMob != null)
            {
                mobDef = m_skill.shippingParam.truckMob;
            }

            Singleton<MobController>.Instance.AddMob(new List<MobDef>() { mobDef }, m_building, null);
        }
    }

}
