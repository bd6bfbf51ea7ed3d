/*
 * Keeps the source targets whose InMyField differs from anti: anti false keeps own-field targets,
 * and anti true keeps the others.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class FilterField:TargetBase { [SerializeField]TargetBase src; [SerializeField]bool anti; public override IEnumerable<CrasherBase> Calc(TaskInfo info) { return src.Calc(info).Where(t=>t.InMyField^anti); } }
