# Prints a greeting, the Python version and the script's own name.
import sys

print("Hello from Python", sys.version.split()[0])
print("This script runs as", __name__)
