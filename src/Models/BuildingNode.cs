/*
 * Wraps a BuildingModel as a Node<BuildingNode>, copying its position once at construction and
 * passing group straight through to the model's roadGroup, while two static counters hand out
 * fresh context and group numbers.
 */
using UnityEngine;

using President.Models;
using President.Models.Defs;

namespace President.Models {
    public class BuildingNode : Node<BuildingNode> {
        /// <summary>
        /// Both counters are static and shared by every node, and nothing here resets them. Because
        /// they pre-increment, the first call to each returns 1.
        /// </summary>
        private static int s_searchingContext;
        private static int s_currentGroup;
        
        public BuildingModel building;
        public int context;
        public Vector2 pos;
        
        public BuildingNode(BuildingModel model) {
            building = model;
            pos = model.pos;
        }
        
        public static int GenerateContext() {
            return ++s_searchingContext;
        }
        
        public static int GenerateGroup() {
            return ++s_currentGroup;
        }
        
        /// <summary>
        /// The group lives on the BuildingModel, not on the node, so a value set here outlasts the
        /// node itself.
        /// </summary>
        public int group {
            get { return building.roadGroup; }
            set { building.roadGroup = value; }
        }
    }
}
