/*
 * Field node that starts as private and records the member accesses that target it in a set
 * created on first use, so a repeated access is stored only once. It also carries an artificial
 * flag and annotation names, and its second pass turns the list of users into an array.
 */
using System.Collections.Generic;

using NDepend.Helpers.SourceCode;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    public class NodeFieldAnalyzed : NDepend.Core.CodeModelImpl.NodeField
    {  
        /// <summary>
        /// Null until the first addMemberAccessTargetingMe call.
        /// </summary>
        private HashSet<MemberAccess> memberAccessTargetingMe;
        private bool m_isArtificial;
        public bool visited = false;
        public List<string> annotaions = new List<string>();
        public string Declfile = null;

        public NodeFieldAnalyzed(string name)
        {
            m_KindOfNode = NDepend.Core.CodeModelImpl.KindOfNode.Field;
            m_Name = name;
            SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPrivate);
        }

        public void addMemberAccessTargetingMe(MemberAccess ma)
        {
            if (this.memberAccessTargetingMe == null)
            {
                this.memberAccessTargetingMe = new HashSet<MemberAccess>();
            }
            this.memberAccessTargetingMe.Add(ma);
        }

        public void SetArtificial(bool isArtificial)
        {
            this.m_isArtificial = isArtificial;
        }

        public bool isArtificial()
        {
            return this.m_isArtificial;
        }

        public void secondPass()
        {
            TransformListOfUserUsedToArray();
        }

    }
}
