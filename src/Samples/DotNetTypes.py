# Uses .NET from Python through clr: today's date, a generic list
# and a string builder.
import clr
clr.AddReference("System")
from System import DateTime
from System.Collections.Generic import List
from System.Text import StringBuilder

print("Today is", DateTime.Now.ToString("yyyy-MM-dd"))

numbers = List[int]()
for n in (5, 3, 8, 1):
    numbers.Add(n)
numbers.Sort()
print("Sorted:", ", ".join(str(n) for n in numbers))

builder = StringBuilder()
for word in ("Python", "and", ".NET"):
    builder.Append(word).Append(" ")
print(builder.ToString().strip())
